/*
 * Names the unit properties a skill can change, from friend-or-foe identification and visibility
 * to speed, range, timing and damage.
 */
namespace Apocalypse.Model.Entity.Skill
{
    public enum AffectedProperty
    {
        FriendOrFoeIdentificationSystem,
        VisibleForEnemy,
        UnitSpeed,
        VisibleRange,
        AttackRadius,
        WarmupTime,
        CritChance,
        WeaponDamage
    }
}
