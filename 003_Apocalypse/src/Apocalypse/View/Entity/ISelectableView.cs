namespace Apocalypse.View.Entity
{
	/// <summary>
	/// Every selectable view is also an entity view exposing its Entity.
	/// </summary>
	public interface ISelectableView : IEntityView
	{
		void Select();
	}
}
