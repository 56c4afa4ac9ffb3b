namespace Apocalypse.Model.Entity.Skill
{
	public class VacuumGrenadeSkill : UnitSkill
	{
		public VacuumGrenadeSkill()
		{
		}
	}
}
