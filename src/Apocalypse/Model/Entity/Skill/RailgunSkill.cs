/*
 * Skill subtype built on UnitSkill and also marked IRaycastSkill.
 */
namespace Apocalypse.Model.Entity.Skill
{
	public class RailgunSkill : UnitSkill, IRaycastSkill
	{
		public RailgunSkill()
		{

		}
	}
}
