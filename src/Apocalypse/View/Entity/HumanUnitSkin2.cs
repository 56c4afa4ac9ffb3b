/*
 * Drives a human unit's animator, facing, muzzle particles and renderer material from the model
 * unit it is bound to. Init subscribes to the unit's weapon, its active skills and the shared hit
 * and harpoon signals, and turns their states into animator triggers. Each weapon swap drops the
 * old weapon's subscriptions, and Free undoes everything and also runs on destroy. Every frame
 * OnUpdate syncs the alive state, chooses a look point (the weapon target, otherwise the last
 * attack or skill point until a timeout), turns toward it and feeds movement direction to the
 * animator. Construct must run before Init, because Init uses the injected signals and game time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using static Apocalypse.Model.Weapon;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class HumanUnitSkin2 : ProfiledMonoBehaviour, ISkinResource<Apocalypse.Model.Entity.Unit>, IComponentSkin
    {
        /// <summary>
        /// Maps a skill config id to the animation name used in the "Use{0}Trigger" parameter. A
        /// binding with an empty SkillId is the fallback for any skill without its own entry.
        /// </summary>
        [Serializable]
        protected class SkillBinding
        {
            public string SkillId;
            public string AnimationId;
        }
        
        /// <summary>
        /// Maps a state effect property to the integer written into the StateEffectInt animator
        /// parameter. Callers ignore a TriggerId of zero or less, so such a binding has no visible
        /// effect.
        /// </summary>
        [Serializable]
        protected class StateEffectBinding
        {
            public AffectedProperty StateEffect;
            public int TriggerId;
        }

        /// <summary>
        /// These names must match parameters in the animator controller, because SetTrigger,
        /// SetBool and SetFloat look parameters up by name.
        /// </summary>
        protected const string DieTrigger = "die";
        protected const string ResurrectTrigger = "resurrect";
        protected const string HitTrigger = "hit";
        protected const string PullTrigger = "PullTrigger";

        protected const string IsMovingBool = "isMoving";
        protected const string IsDeadBool = "isDead";

        protected const string MoveXFloat = "moveX";
        protected const string MoveYFloat = "moveY";

        protected const string HitPowerFloat = "hit_power";

        protected const string WarmupTrigger = "WarmupTrigger";
        protected const string ShootTrigger = "ShootTrigger";
        protected const string QueueTrigger = "QueueTrigger";
        protected const string ReloadTrigger = "ReloadTrigger";
        protected const string CooldownTrigger = "CooldownTrigger";
        protected const string ShootEndTrigger = "ShootEndTrigger";

        protected const string CastSkillTriggerPattern = "Use{0}Trigger";
        protected const string ApplySkillTrigger = "CastTrigger";
        protected const string IdleSkillTrigger = "SkillIdleTrigger";

        protected const string ReloadCastTrigger = "ReloadCastTrigger";

        protected const string StateEffectInt = "StateEffectInt";

        protected const string UnitActivatedBool = "UnitActivatedBool";
      
        /// <summary>
        /// Seconds before the end of a weapon reload at which ReloadCastTrigger fires.
        /// </summary>
        [SerializeField]
        protected float ReloadWeaponCastTime = 1.0f;

        [SerializeField]
        protected float LookTurnSpeed;

        [SerializeField]
        protected ParticleSystem MuzzleEffect;

        [SerializeField]
        protected Transform BarrelTransform;

        /// <summary>
        /// The default single binding with an empty id sends every skill to the "Generic"
        /// animation, so the trigger becomes "UseGenericTrigger".
        /// </summary>
        [SerializeField]
        protected SkillBinding[] Skills = new[] {new SkillBinding {SkillId = string.Empty, AnimationId = "Generic"}};

        [SerializeField]
        protected int ResourcePreloadAmount;

        [SerializeField]
        protected StateEffectBinding[] StateEffects;

        [SerializeField]
        protected Renderer _mainRenderer;

        [SerializeField] 
        internal Material _regularMaterial;

        [SerializeField] 
        internal Material _selectedMaterial;

        private Animator _animator;
        private IsGettingHitSignal _isGettingHitSignal;

        private Vector3 _prevPosition;
        private float _speed;

        private HumanUnit _humanUnit;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly CompositeDisposable _weaponDisposables = new CompositeDisposable();

        /// <summary>
        /// Weapon states missing from this table are ignored by WeaponStateChanged.
        /// </summary>
        private readonly Dictionary<WeaponState, string> _weaponStateTriggers = new Dictionary<WeaponState, string>
        {
            {WeaponState.WarmingUp, WarmupTrigger},
            {WeaponState.Attack, ShootTrigger},
            {WeaponState.Queue, QueueTrigger},
            {WeaponState.Reload, ReloadTrigger},
            {WeaponState.Cooldown, CooldownTrigger},
            {WeaponState.Idle, ShootEndTrigger}
        };

        private bool _isAlive;

        /// <summary>
        /// Point the unit faces. When it is null, the unit faces its movement heading.
        /// </summary>
        private Vector3? _lookPoint;
        private float _movementHeading;

        private float _lookHeading;
        /// <summary>
        /// Time.time at which _lookPoint is cleared. Any value of zero or less turns the reset off,
        /// which is why -1 is used while a target is held.
        /// </summary>
        private float _resetLookTime = -1;
        private float _resetLookTimeout;

        private Vector2 _movementSpeed;

        private HumanUnitSkin.AnimationBodyState _bodyAnimationState;
        private GameTime _gameTime;

        private IsHarpoonedSignal _isHarpoonedSignal;
        private bool _isActivated;
        /// <summary>
        /// While this is non-null, UpdateMaterial leaves the renderer alone, so activation cannot
        /// override a state effect's material.
        /// </summary>
        private Material _lockedMaterial;

        public int PreloadAmount { get { return ResourcePreloadAmount; } }
        public string ResourceId { get; private set; }

        [Inject]
        public void Construct(IsGettingHitSignal isGettingHitSignal, IsHarpoonedSignal isHarpoonedSignal, GameTime gameTime)
        {
            _isHarpoonedSignal = isHarpoonedSignal;
            _gameTime = gameTime;
            _isGettingHitSignal = isGettingHitSignal;
        }

        /// <summary>
        /// A unit that is not a HumanUnit deactivates this skin and returns before any subscription
        /// is made, so Free then has nothing to clear.
        /// </summary>
        public void Init(string resourceId, Apocalypse.Model.Entity.Unit unit)
        {
            _humanUnit = unit as HumanUnit;
            if (_humanUnit == null)
            {
                gameObject.SetActive(false);
                return;
            }

            ResourceId = resourceId;

            // This callback runs for each weapon the unit gets. Clearing _weaponDisposables first
            // keeps events from a previous weapon from reaching this skin.
            _humanUnit.Weapon.ProfiledSubscribe(newWeapon =>
            {
                _weaponDisposables.Clear();

                newWeapon.State.ObserveOnUpdate().ProfiledSubscribe(WeaponStateChanged, "HumanUnitSkin.WeaponStateChanged").AddTo(_weaponDisposables);
                newWeapon.OnAttack.ObserveOnUpdate().ProfiledSubscribe(point => AttackAt(true, point.ToVector3()), "HumanUnitSkin.WeaponOnAttack").AddTo(_weaponDisposables);
                newWeapon.Target.ObserveOnUpdate().ProfiledSubscribe(OnTargetChanged, "HumanUnitSkin.OnTargetChanged").AddTo(_weaponDisposables);
                newWeapon.BarrelTransform = BarrelTransform;

                // The look point is held for one reload plus half a second after a target is lost
                // or a skill fires. For example, 30 ticks at 0.05 s per tick gives 1.5 + 0.5 = 2.0
                // s.
                _resetLookTimeout = (newWeapon.ReloadTicks * _gameTime.ConstantTickTime) + 0.5f;
            }, "HumanUnitSkin.Weapon").AddTo(_disposables);
            
            _isGettingHitSignal.Event += IsGettingHit;

            _isHarpoonedSignal.Event += IsHarpoonedSignal;

            foreach (var skill in _humanUnit.ActiveSkills)
            {
                // The local copy gives each lambda its own skill rather than sharing the loop
                // variable. Only applications with no target entity reach ApplySkill.
                var skillRef = skill;
                skill.OnApply.ObserveOnUpdate().Where(data => data.Target == null).ProfiledSubscribe(data => ApplySkill(skillRef.ConfigId, data), "HumanUnitSkin.Skill.OnApply").AddTo(_disposables);
                skill.State.ObserveOnUpdate().ProfiledSubscribe(state => UpdateSkillState(skillRef.ConfigId, state), "HumanUnitSkin.Skill.State").AddTo(_disposables);
            }

            if (MuzzleEffect != null)
            {
                MuzzleEffect.Stop(true);
            }

            // The skin starts unselected with no material lock, whatever state it had before.
            _isActivated = false;
            ResetMaterial();
		}

        private void IsHarpoonedSignal(IsHarpoonedSignal.Data data)
        {
            // By C# precedence this means: the unit is the actor and there is no victim, or the
            // unit is the victim.
            if (data.Actor == _humanUnit && data.Victim == null || data.Victim == _humanUnit)
            {
                _animator.SetTrigger(PullTrigger);
            }
        }

        /// <summary>
        /// Any bound effect being removed sets the parameter back to 0 and releases the material
        /// lock, even if another bound effect is still active.
        /// </summary>
        public void RemoveStateEffect(StateEffectStorage.Data data)
        {
            var triggerId = GetStateEffectTriggerId(data);
            if (triggerId > 0)
            {
                _animator.SetInteger(StateEffectInt, 0);
                ResetMaterial();
            }
        }

        public void AddStateEffect(StateEffectStorage.Data data)
        {
            var triggerId = GetStateEffectTriggerId(data);
            if (triggerId > 0)
            {
                _animator.SetInteger(StateEffectInt, triggerId);
                LockMaterial(_regularMaterial);
            }
        }

        private void ResetMaterial()
        {
            _lockedMaterial = null;
            _mainRenderer.sharedMaterial = _isActivated ? _selectedMaterial : _regularMaterial;
        }

        private void LockMaterial(Material material)
        {
            _lockedMaterial = material;
            _mainRenderer.sharedMaterial = material;
        }

        private void UpdateMaterial(Material material)
        {
            if (_lockedMaterial != null)
            {
                return;
            }

            _mainRenderer.sharedMaterial = material;
        }

        /// <summary>
        /// Returns -1 when the data concerns another entity or no binding matches. When several
        /// bindings share a property, the first one in the array wins.
        /// </summary>
        private int GetStateEffectTriggerId(StateEffectStorage.Data data)
        {
            if (data.Entity != _humanUnit)
            {
                return -1;
            }

            int i;
            for (i = 0; i < StateEffects.Length; i++)
            {
                var binding = StateEffects[i];
                if (binding.StateEffect == data.Effect.Property)
                {
                    return binding.TriggerId;
                }
            }           
 
            return -1;         
        }

        private void ApplySkill(string skillId, UnitSkill.EffectData data)
        {
            // A skill aimed at its own position (squared distance under 0.001) leaves the facing
            // as it is, since there is no direction to turn to.
            if ((data.TargetPosition - data.Position).SqrMagnitude < 0.001f)
            {
                return;
            }

            LookAtAndReset(data.TargetPosition);
        }

        private void LookAtAndReset(WorldPosition targetPosition)
        {
            _lookPoint = targetPosition.ToVector3();
            _resetLookTime = Time.time + _resetLookTimeout;
        }

        /// <summary>
        /// Casting picks an animation per skill, while Idle and Apply use the same triggers for
        /// every skill. If no binding matches and there is no empty-id fallback, Casting sets no
        /// trigger.
        /// </summary>
        void UpdateSkillState(string skillId, UnitSkill.SkillState state)
        {
            switch (state)
            {
                case UnitSkill.SkillState.Idle:
                    _animator.SetTrigger(IdleSkillTrigger);
                    break;
                case UnitSkill.SkillState.Casting:
                    var animationId = GetAnimationIdFromSkillId(skillId);
                    if (animationId != null)
                    {
                        _animator.SetTrigger(string.Format(CastSkillTriggerPattern, animationId));
                    }

                    break;
                case UnitSkill.SkillState.Apply:
                    _animator.SetTrigger(ApplySkillTrigger);
                    break;
            }
        }

        string GetAnimationIdFromSkillId(string skillId)
        {
            var skillBinding = Array.Find(Skills, binding => binding.SkillId == skillId);
            if (skillBinding == null)
            {
                skillBinding = Array.Find(Skills, binding => string.IsNullOrEmpty(binding.SkillId));
            }

            return skillBinding == null ? null : skillBinding.AnimationId;
        }

        /// <summary>
        /// With a target, the look point is held with no timeout. Losing the target starts the
        /// timeout instead of clearing the point at once, so the unit keeps facing its last aim for
        /// a while.
        /// </summary>
        private void OnTargetChanged(GameEntity target)
        {
            if (target != null)
            {
                _lookPoint = target.Position.Value.ToVector3();
                _resetLookTime = -1f;
            }
            else
            {
                _resetLookTime = Time.time + _resetLookTimeout;
            }
        }

        void WeaponStateChanged(WeaponState newState)
        {
            // Triggers set before the animator is initialized would be lost, so the state change
            // is skipped entirely.
            if (!_animator.isInitialized || !_weaponStateTriggers.ContainsKey(newState))
            {
                return;
            }

            var triggerName = _weaponStateTriggers[newState];
            _animator.SetTrigger(triggerName);

            if (newState == WeaponState.Reload)
            {
                // The reload cast trigger fires ReloadWeaponCastTime seconds before the reload
                // ends. For example, a 2.5 s reload with a 1.0 s cast time fires it after 1.5 s.
                // The timer belongs to _disposables, so Free cancels it.
                var weaponReloadTime = _humanUnit.Weapon.Value.ReloadTicks * _gameTime.ConstantTickTime;
                var castTime = weaponReloadTime - ReloadWeaponCastTime;

                Observable.Timer(TimeSpan.FromSeconds(castTime), Scheduler.MainThread).ProfiledSubscribe(
                    _ => _animator.SetTrigger(ReloadCastTrigger), "HumanUnitSkin.ReloadCastTrigger.Timeout").AddTo(_disposables);
            }

            // A looping muzzle effect runs for as long as the weapon keeps firing, and it is
            // stopped here when firing pauses. A non-looping effect is left to finish on its own.
            if (newState == WeaponState.Reload || newState == WeaponState.Cooldown || newState == WeaponState.Queue)
            {
                if (MuzzleEffect != null && MuzzleEffect.main.loop)
                {
                    MuzzleEffect.Stop(true);
                }
            }
        }

        public void Free()
        {
            if (_humanUnit != null)
            {
                // The barrel reference handed to the weapon in Init is taken back so the weapon no
                // longer points at this skin's transform.
                _humanUnit.Weapon.Value.BarrelTransform = null;
            }

            _humanUnit = null;
            _disposables.Clear();
            _weaponDisposables.Clear();

            // Unsubscribing uses the same method groups that Init subscribed, so the handlers are
            // matched and removed.
            _isGettingHitSignal.Event -= IsGettingHit;
            _isHarpoonedSignal.Event -= IsHarpoonedSignal;

            if (MuzzleEffect != null)
            {
                MuzzleEffect.Stop();
                MuzzleEffect.Clear(true);
            }


        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Free();
        }

        /// <summary>
        /// The die trigger fires only on a change from alive to dead, because _isAlive still holds
        /// the previous value here. Repeated false calls only reassert IsDeadBool.
        /// </summary>
        void UpdateIsAliveTriggers(bool isAlive)
        {
            if (_animator != null && _animator.isInitialized)
            {
                if (isAlive)
                {
                    _animator.ResetTrigger(DieTrigger);
                    _animator.SetTrigger(ResurrectTrigger);
                }
                else
                {
                    if (MuzzleEffect != null && MuzzleEffect.main.loop)
                    {
                        MuzzleEffect.Stop(true);
                    }

                    if (_isAlive)
                    {
                        _animator.SetTrigger(DieTrigger);
                    }
                }

                _animator.SetBool(IsDeadBool, !isAlive);
            }
        }

        /// <summary>
        /// The order matters: the triggers must read the old _isAlive before it is overwritten.
        /// </summary>
        void ChangeAlive(bool isAlive)
        {
            UpdateIsAliveTriggers(isAlive);
            _isAlive = isAlive;
        }

        /// <summary>
        /// The attack point replaces the look point even when it is null. A target present in the
        /// next frame overrides it in OnUpdate.
        /// </summary>
        void AttackAt(bool value, Vector3? attackPosition = null)
        {
            if (!value)
            {
                return;
            }

            _lookPoint = attackPosition;
            OnMuzzleEffect();
        }

        private void IsGettingHit(IsGettingHitSignal.SignalData signalData)
        {
            if (signalData.Victim != _humanUnit)
            {
                return;
            }
          
            // A hit reaction plays only while the body is idle and the unit is alive, so it cannot
            // interrupt other body animations. The hit power is always 1.
            if (_animator != null && _animator.isInitialized && _isAlive && _bodyAnimationState == HumanUnitSkin.AnimationBodyState.Idle)
            {
                _animator.SetFloat(HitPowerFloat, 1f);
                _animator.SetTrigger(HitTrigger);
            }
        }

        public void SetBodyState(HumanUnitSkin.AnimationBodyState state)
        {
            _bodyAnimationState = state;
        }

        void OnMuzzleEffect()
        {
            if (MuzzleEffect != null)
            {
                var isLoop = MuzzleEffect.main.loop;
                if (!isLoop)
                {
                    // A non-looping effect restarts on every shot. A looping one is only started
                    // if it is not already playing, so it is not restarted each shot.
                    MuzzleEffect.Play(true);
                }
                else if (!MuzzleEffect.isPlaying)
                {
                    MuzzleEffect.Play(true);
                }
            }
        }

        protected void Awake()
        {
            // The first child Animator whose own GameObject is active is chosen, which lets a skin
            // hold inactive alternative rigs.
            _animator = GetComponentsInChildren<Animator>().FirstOrDefault(a => a.gameObject.activeSelf);
            if (_animator == null)
            {
                Debug.LogError("Active animator component not found on skin: " + name);
                return;
            }

            _bodyAnimationState = HumanUnitSkin.AnimationBodyState.Idle;
            // _isAlive starts false, so this sets the resurrect trigger and clears isDead if the
            // animator is already initialized.
            ChangeAlive(true);

            // OnUpdate is assigned only when an animator was found. A skin without one returns
            // above, and its per-frame logic never runs.
            Update = OnUpdate;
        }

        protected void OnEnable()
        {
            if (_animator != null && _humanUnit != null)
            {
                // Re-syncs the dead or alive pose after re-enabling, because the unit may have
                // died or revived while the skin was disabled.
                ChangeAlive(_humanUnit.IsFunctional.Value);
            }
        }

        private void OnUpdate()
        {
            if (_humanUnit == null)
            {
                return;
            }

            if (_isAlive != _humanUnit.IsFunctional.Value)
            {
                ChangeAlive(_humanUnit.IsFunctional.Value);
            }

            if (!_animator || !_animator.isInitialized || !_humanUnit.IsFunctional.Value)
            {
                return;
            }

            // A live weapon target takes priority every frame over attack and skill look points.
            var weaponUnit = _humanUnit.Weapon.Value.Target.Value;

            if (weaponUnit != null)
            {
                _lookPoint = weaponUnit.Position.Value.ToVector3();
            }

            if (_resetLookTime > 0 && Time.time >= _resetLookTime)
            {
                _lookPoint = null;
            }

            UpdateHeading();
            UpdateAnimation();

            // This is stored only on frames that reach here, and UpdateAnimation uses it as the
            // last position to measure speed.
            _prevPosition = transform.position;
        }

        private void UpdateHeading()
        {
            _movementHeading = _humanUnit.HeadingView.Value;
            // With no look point the unit faces its movement heading, so the movement angle in
            // UpdateAnimation becomes zero.
            _lookHeading = _lookPoint != null ? _humanUnit.Position.Value.ToVector3().HeadingTo(_lookPoint.Value) : _movementHeading;
            // Each frame closes a fraction of the remaining turn equal to deltaTime ×
            // LookTurnSpeed. For example, a speed of 10 at 60 fps closes about 17% per frame, and
            // a speed of 0 never turns.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, _lookHeading, 0), Time.deltaTime * LookTurnSpeed);
        }

        private void UpdateAnimation()
        {
            if (!_animator || !_animator.isInitialized)
            {
                return;
            }

            if (!_humanUnit.IsFunctional.Value)
            {
                return;
            }

            // This is actually speed in units per second, not a squared magnitude. The unit counts
            // as moving above 0.1 units per second.
            var movementSpeedSqrMagnitude = Vector3.Distance(_prevPosition, transform.position) / Time.deltaTime;
            var isMoving = movementSpeedSqrMagnitude > 0.1f;

            if (isMoving)
            {
                _animator.SetBool(IsMovingBool, true);

                // The movement direction relative to the facing becomes a unit vector for the
                // blend tree. Moving straight along the facing gives (1, 0), and moving at 90° to
                // it puts all of the magnitude into y.
                var movementAngle = MathExtensions.AngleDeltaSigned(_movementHeading, _lookHeading) * Mathf.Deg2Rad;
                _movementSpeed.x = Mathf.Cos(movementAngle);
                _movementSpeed.y = Mathf.Sin(movementAngle);

                _animator.SetFloat(MoveXFloat, _movementSpeed.x);
                _animator.SetFloat(MoveYFloat, _movementSpeed.y);
            }
            else
            {
                // Once movement stops, the vector decays toward zero at rate deltaTime × 10 and
                // snaps to zero when its length falls to 0.1 or below. isMoving stays true until
                // then, which smooths the stop.
                if (_movementSpeed.sqrMagnitude > 0.01f)
                {
                    _movementSpeed = Vector2.Lerp(_movementSpeed, Vector2.zero, Time.deltaTime * 10);
                }
                else
                {
                    _movementSpeed = Vector2.zero;
                }

                _animator.SetBool(IsMovingBool, _movementSpeed.sqrMagnitude > 0.01f);
            }
        }

        public void Activate(bool activated)
        {
            // This is applied before _isActivated is stored. If a state effect holds the lock, the
            // renderer is left as it is, but the stored flag lets ResetMaterial pick the right
            // material once the lock is released.
            UpdateMaterial(activated ? _selectedMaterial : _regularMaterial);

            if (_animator.isInitialized)
            {
                _animator.SetBool(UnitActivatedBool, activated);
            }

            _isActivated = activated;
        }

        /// <summary>
        /// The explicit interface members forward to the component's own transform, gameObject and
        /// GetComponent.
        /// </summary>
        Transform IComponentSkin.transform { get { return transform; } }
        GameObject IComponentSkin.gameObject { get { return gameObject; } }

        TType IComponentSkin.GetComponent<TType>()
        {
            return GetComponent<TType>();
        }
    }
}
