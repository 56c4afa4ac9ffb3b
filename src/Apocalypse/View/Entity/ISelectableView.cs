namespace Apocalypse.View.Entity
{
	/// <summary>
	/// Every selectable view is also an entity view exposing its Entity; the views are components,
	/// which give the active state and transform the gesture processor reads.
	/// </summary>
	public interface ISelectableView : IEntityView
	{
		void Select();

		bool isActiveAndEnabled { get; }

		UnityEngine.Transform transform { get; }
	}
}
