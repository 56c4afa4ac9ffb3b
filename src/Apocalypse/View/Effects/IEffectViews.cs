namespace Apocalypse.View.Effects
{
    /// <summary>
    /// Effect of a weapon's shot.
    /// </summary>
    public interface IShootEffect : IEffectView<ShootData>
    {
    }

    /// <summary>
    /// Effect of a skill, at its caster or its target.
    /// </summary>
    public interface ISkillEffect : IEffectView<SkillData>
    {
    }

    /// <summary>
    /// Effect of a hit where a shot or a skill lands.
    /// </summary>
    public interface IHitEffect : IEffectView<HitData>
    {
    }

    /// <summary>
    /// Effect of a powerup being taken.
    /// </summary>
    public interface IPowerupViewEffect : IEffectView<PowerupEffectData>
    {
    }
}
