/*
 * Skill subtype that takes all state and behavior from UnitSkill.
 */
namespace Apocalypse.Model.Entity.Skill
{
	public class LaunchScoutDroneSkill : UnitSkill
	{
		public LaunchScoutDroneSkill()
		{

		}
	}
}
