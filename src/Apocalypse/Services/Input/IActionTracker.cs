/*
 * Registers player actions one at a time and reports their average as a float.
 */
namespace Apocalypse.Services.Input
{
	public interface IActionTracker
	{
		void RegisterAction();
		float GetActionAvg();
	}
}
