/*
 * Base class for unit skills that holds a skill's configured values, its owner and its cooldown,
 * and publishes each application through the OnApply stream. SetOwner passes the owner down to
 * SkillToTransform. Serialization includes that nested skill one level deep. Cooldown is stored as
 * an integer NextTimeToUse on the same scale as gameTime.TotalSeconds, and SetCooldown only ever
 * moves it later. The State property starts at Idle, the first SkillState value.
 */
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;
using UniRx;

namespace Apocalypse.Model.Entity.Skill
{
	public abstract class UnitSkill : IConfigurabeModelContract, IVisualizableAction, ISerializableModel<SkillTransportData>
    {
        public enum SkillState
        {
            Idle,
            Casting,
            Apply
        }

        /// <summary>
        /// Null until SetOwner is called; GetInitialPosition reads it without a check.
        /// </summary>
        protected Unit _owner;

        public string SourceEventId;
        public string TargetEventId;
        
        public readonly Subject<EffectData> OnApply = new Subject<EffectData>();
        public readonly ReactiveProperty<SkillState> State = new ReactiveProperty<SkillState>();

        public AreaOfEffect AreaOfEffect 
        { 
            get; set;
        }

        public float CastRadius 
        { 
            get; set;
        }

        public float EffectRadius
        { 
            get; set;
        }

        public float CastTimeSeconds 
        { 
            get; set;
        }

        public float ConfigCooldownSeconds
        { 
            get; set;
        }

        public float StartCooldownSeconds
        {
            get; set;
        }

        public VisionFlags Mask 
        { 
            get; set;
        }

        public SkillEffect[] Effects 
        { 
            get; set;
        }

		/// <summary>
		/// Serialized only when it is the outer skill, and it receives the same owner through
		/// SetOwner.
		/// </summary>
		public UnitSkill SkillToTransform
		{
			get; set;
		}

        public ActivateTriggers ActivateTriggers
        {
            get; set;
        }

        /// <summary>
        /// Compared on the scale of gameTime.TotalSeconds; SetCooldown can only raise it, and
        /// ReduceCurrentCooldown lowers it.
        /// </summary>
        public int NextTimeToUse
        {
            get; set;
        }

        /// <summary>
        /// Holds the scaled amount from the last SetCooldown call that actually raised
        /// NextTimeToUse.
        /// </summary>
        public int LastCooldownSet 
        { 
            get; private set; 
        }

        public bool IsAutomaticTargetting
        { 
            get; set; 
        }

        public string ConfigId
        { 
            get; set; 
        }

        public string InstanceId 
        { 
            get; set;
        }

        public bool UnitCanApplyWhenRunning 
        { 
            get; set; 
        }

        public float EffectDelay
        { 
            get; set; 
        }

        public bool IsToFindFreeNodeForTargetPosition
        { 
            get; set;
        }

		protected UnitSkill ()
		{

		}
		public SkillTransportData GetSerializationData()
		{
			return GetSkillTransportData(true);
		}

		private SkillTransportData GetSkillTransportData(bool isToAddSkillToTransform)
		{
			// Passing false for the nested skill stops the recursion at one level. Effects must be
			// non-null, and each effect is written as its runtime type name. Enum fields are
			// written as ints.
			return new SkillTransportData
			{
				ConfigId = ConfigId,
				InstanceId = InstanceId,
				SourceEventId = SourceEventId,
				TargetEventId = TargetEventId,
				AreaOfEffect = (int) AreaOfEffect,
				CastRadius = CastRadius,
				EffectRadius = EffectRadius,
				CastTimeMinutes = CastTimeSeconds,
				CooldownMinutes = ConfigCooldownSeconds,
				Mask = (int) Mask,
				Effects = Effects.Select(x => x.GetType().Name).ToArray(),
				SkillToTransform = isToAddSkillToTransform && SkillToTransform != null ?  SkillToTransform.GetSkillTransportData(false) : null,
				ActivateTriggers = ActivateTriggers,
				NextTimeToUse = NextTimeToUse,
                UnitCanApplyWhenRunning = UnitCanApplyWhenRunning,
                StartCooldown = StartCooldownSeconds,
                EffectDelay = EffectDelay,
                IsToFindFreeNodeForTargetPosition = IsToFindFreeNodeForTargetPosition
			};
		}
		/// <summary>
		/// The cooldown is multiplied by 60 and truncated before it is added to the current time.
		/// For example, 2.5 gives 150, so at time 1000 the new value is 1150. If NextTimeToUse is
		/// already 1200, nothing changes, so a shorter cooldown never cuts a longer pending one.
		/// </summary>
		public void SetCooldown (float cooldown, GameTime gameTime)
		{
			var cooldownFrames = (int)(cooldown * 60f);
			var newNextUsageTime = gameTime.TotalSeconds.Value + cooldownFrames;
			if (newNextUsageTime > NextTimeToUse)
			{
				NextTimeToUse = newNextUsageTime;
				LastCooldownSet = cooldownFrames;
			}
		}

		public void ReduceCurrentCooldown(int seconds, GameTime gameTime)
		{
			// Subtracts the argument as given, without the 60x scaling SetCooldown applies, and it
			// can bring NextTimeToUse below the current time.
			NextTimeToUse  -= seconds;
		}

		/// <summary>
		/// Also sets the owner of the nested SkillToTransform, so both skills report the same unit.
		/// </summary>
		public void SetOwner(Unit unit)
		{
			_owner = unit;
			if (SkillToTransform != null)
                SkillToTransform.SetOwner(unit);
		}

		public Unit GetOwner()
		{
			return _owner;
		}

		public UnityEngine.Vector3 GetInitialPosition()
		{
			return _owner.Position.Value.ToVector3();
		}

		/// <summary>
		/// Reports an application at the caster: Position is the actor's current position and
		/// Target stays null.
		/// </summary>
		public void NotifyApplyOnSource(Unit actor, WorldPosition targetPosition)
		{
			OnApply.OnNext(new EffectData
				{
					Position = actor.Position.Value,
					Target = null,
					TargetPosition = targetPosition
				});
		}

		/// <summary>
		/// TargetPosition is read from the target at call time and can differ from effectPosition.
		/// </summary>
		public void NotifyApplyOnTarget(GameEntity target, WorldPosition effectPosition)
		{
			OnApply.OnNext(new EffectData
				{
					Position = effectPosition,
					Target = target,
					TargetPosition = target.Position.Value
				});
		}

		public float GetDrawRadius()
		{
			// When no entity mask triggers activation, the effect radius is drawn; otherwise the
			// trigger radius is drawn.
			var targetingRadius = ActivateTriggers.ActivateByEntities == EntityMask.None ? EffectRadius : ActivateTriggers.ActivateInRadius;
			return targetingRadius;
		}
		
		public bool IsApplyingImmediatelyOnCaster()
		{
			// Exact float comparison: only a cast radius of exactly 0 counts.
			return CastRadius == 0;
		}

		public class EffectData
		{
			public WorldPosition Position;
			public IConfigurabeModelContract Target;
			public WorldPosition TargetPosition;
		}
	}
}
