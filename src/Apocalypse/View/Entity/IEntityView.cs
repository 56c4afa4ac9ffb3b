/*
 * A view that exposes the game entity it shows.
 */
using Apocalypse.Model.Entity;

namespace Apocalypse.View.Entity
{
	public interface IEntityView
	{
		GameEntity Entity { get; }
	}
}
