/*
 * Zenject factory that creates a HouseView from a House.
 */
using Apocalypse.Data.Spatial;
using Zenject;

namespace Apocalypse.View.Spatial
{
	public class HouseViewFactory : Factory<House, HouseView>
	{
	}
}
