/*
 * Lets extra setup logic register its own bindings in a Zenject DiContainer.
 */
using Zenject;

namespace Apocalypse.Setup
{
	public interface ICustomSetupLogic
	{
		void RegisterCustom(DiContainer container);
	}
}
