/*
 * Common base for skill effects. It stores the target mask, totem duration and post-effect ids
 * from the config, and checks whether a target fits the mask. EntityMaskUtil arrives through
 * Zenject after construction, so IsCorrectTarget needs that injection for non-null targets.
 */
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using Zenject;

namespace Apocalypse.Model.Entity.Skill
{
	public abstract class SkillEffect : IConfigurabeModelContract
	{
		private readonly EntityMask _mask;
		private EntityMaskUtil _entityMaskUtil;

		public abstract void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition);

        protected SkillEffect(SkillEffectConfig config) : this(config, config.Mask) { }

		protected SkillEffect(SkillEffectConfig config, EntityMask mask)
        {
			TotemDuration = config.TotemDuration;
			// A missing post-effect list becomes empty, so subclasses can pass it on without null
			// checks.
			PostEffectIds = config.PostEffects ?? new string[0];
			_mask = mask;
        }

        public float TotemDuration { get; private set; }
		protected string[] PostEffectIds { get; set; }

		[Inject]
		private void PostInject(EntityMaskUtil entityMaskUtil)
		{
			_entityMaskUtil = entityMaskUtil;
		}

		public bool IsCorrectTarget(Unit actor, GameEntity target)
		{
		    // A null target means a ground cast, which is allowed only when the mask includes
		    // Ground.
		    return target == null ? _mask.IsDefined(EntityMask.Ground) : _entityMaskUtil.Matches(_mask, target, actor);
		}

		public bool IsTotemLike()
		{
			// Any nonzero TotemDuration counts, including a negative one.
			return TotemDuration != 0;
		}
	}
}
