namespace Apocalypse.Model.Entity.Skill
{
	/// <summary>
	/// Marks a skill aimed along a ray, so its target point is not bound to the skill area.
	/// </summary>
	public interface IRaycastSkill
	{
	}
}
