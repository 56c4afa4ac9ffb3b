namespace Apocalypse.Commands.UnitAction.Infrastructure
{
	/// <summary>
	/// An action a visualizer can be made for: weapons, skills, unit and team actions.
	/// </summary>
	public interface IVisualizableAction
	{
	}
}
