/*
 * Animates the on-screen body of a human unit from its model. Init binds to a HumanUnit: attacks
 * from the current weapon and from configured attack skills, grenade skills, and a shared hit
 * signal become Animator triggers plus a temporary look target. Construct must run before Init,
 * because Init subscribes to the injected hit signal; Free and Dispose drop those subscriptions
 * again. Each frame OnUpdate mirrors the model's functional state into the die and dead
 * parameters, expires the look target, turns the transform and feeds the movement blend floats.
 * OnBulletEffect spawns a shot from the barrel toward the last attack point.
 */
using System;
using System.Linq;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;
using UniRx;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.Entity
{
    public class HumanUnitSkin : ProfiledMonoBehaviour, ISkinResource<Unit>, IComponentSkin
    {
        /// <summary>
        /// Stored through SetBodyState; IsGettingHit plays a hit reaction only while this is Idle.
        /// </summary>
        public enum AnimationBodyState
        {
            Idle, Shoot, Skill, Pull
        }

        /// <summary>
        /// Parameter names read by the Animator controller, so they must match it exactly.
        /// </summary>
        private const string DieTrigger = "die";
        private const string AttackTrigger = "attack";
        private const string GrenadeTrigger = "grenade";
        private const string ReloadBool = "reload";
        private const string HitTrigger = "hit";
        private const string IsMovingBool = "isMoving";
        private const string IsDeadBool = "isDead";
        private const string MoveXFloat = "moveX";
        private const string MoveYFloat = "moveY";
        private const string HitPowerFloat = "hit_power";

        [SerializeField]
        protected float LookTurnSpeed;
        /// <summary>
        /// Seconds the unit keeps facing an attack or grenade target, e.g. an attack at Time.time
        /// 10 with a timeout of 2 clears the look point at 12.
        /// </summary>
        [SerializeField]
        protected float ResetLookTimeout;
        [SerializeField]
        protected string[] AttackSkillIds;
        [SerializeField]
        protected string[] GrenadeSkillIds = { "Grenade" };
        [SerializeField]
        protected ParticleSystem MuzzleEffect;
        [SerializeField]
        protected Transform BarrelTransform;
        [SerializeField]
        protected int ResourcePreloadAmount;

        public string ResourceId { get; private set; }
        public int PreloadAmount { get { return ResourcePreloadAmount; } }

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private Animator _animator;
        private IsGettingHitSignal _isGettingHitSignal;

        private Vector3 _prevPosition;
        private float _speed;

        private HumanUnit _humanUnit;
        /// <summary>
        /// Subscription to the current weapon's OnAttack, kept apart so it can be dropped when the
        /// weapon changes.
        /// </summary>
        private IDisposable _weaponOnAttack;

        private bool _isAlive;

        private AnimationBodyState _bodyAnimationState;

        private Vector3? _lookPoint;
        private float _movementHeading;
        private float _lookHeading;
        /// <summary>
        /// -1 means no look reset is pending; OnUpdate only checks positive values.
        /// </summary>
        private float _resetLookTime = -1f;

        /// <summary>
        /// Last attack target, used to aim bullet effects; the look timeout does not clear it.
        /// </summary>
        private Vector3? _attackPoint;

        private ShootEffectVisualizer _shootEffectVisualizer;

        public void Init(string resourceId, Unit unit)
        {
            // A unit that is not a HumanUnit leaves this skin disabled and unbound.
            _humanUnit = unit as HumanUnit;
            if (_humanUnit == null)
            {
                gameObject.SetActive(false);
                return;
            }

            ResourceId = resourceId;

            // Runs for each weapon the unit takes up; the earlier OnAttack subscription is
            // disposed so only the current weapon drives attack animations.
            _humanUnit.Weapon.ProfiledSubscribe(newWeapon =>
            {
                if (_weaponOnAttack != null)
                {
                    _weaponOnAttack.Dispose();
                }

                _weaponOnAttack = newWeapon.OnAttack.ObserveOnUpdate().ProfiledSubscribe(target =>
                {
                    AttackAt(true, target.ToVector3());
                }, $"{nameof(HumanUnitSkin)}.{nameof(newWeapon.OnAttack)}").AddTo(_disposables);

                newWeapon.BarrelTransform = transform;

            }, $"{nameof(HumanUnitSkin)}.{nameof(Weapon)}").AddTo(_disposables);

            _isGettingHitSignal.Event += IsGettingHit;

            foreach (var skill in _humanUnit.ActiveSkills)
            {
                // A skill whose id is in both lists gets both subscriptions and so plays both a
                // grenade and an attack.
                if (GrenadeSkillIds.Length > 0 && Array.IndexOf(GrenadeSkillIds, skill.ConfigId) > -1)
                {
                    skill.OnApply.ObserveOnUpdate().ProfiledSubscribe(data =>
                    {
                        ThrowGrenade(data.TargetPosition.ToVector3());
                    }, $"{nameof(HumanUnitSkin)}.grenadeskill.{nameof(skill.OnApply)}").AddTo(_disposables);
                }

                if (AttackSkillIds.Length > 0 && Array.IndexOf(AttackSkillIds, skill.ConfigId) > -1)
                {
                    skill.OnApply.ObserveOnUpdate().ProfiledSubscribe(data =>
                    {
                        AttackAt(true, data.TargetPosition.ToVector3());
                    }, $"{nameof(HumanUnitSkin)}.skill.{nameof(skill.OnApply)}").AddTo(_disposables);
                }
            }
            // Stops a muzzle effect left playing, so a reused skin starts silent.
            if (MuzzleEffect != null)
                MuzzleEffect.Stop(true);
        }

        /// <summary>
        /// Undoes Init so the skin can be bound again; with _humanUnit null, OnUpdate does nothing.
        /// </summary>
        public void Free()
        {
            _humanUnit = null;
            _disposables.Clear();

            _isGettingHitSignal.Event -= IsGettingHit;

            if (MuzzleEffect != null)
            {
                MuzzleEffect.Stop();
                MuzzleEffect.Clear(true);
            }
        }

        /// <summary>
        /// Unlike Free, keeps the unit reference and leaves the muzzle effect as it is.
        /// </summary>
        public void Dispose()
        {
            _disposables.Clear();

            _isGettingHitSignal.Event -= IsGettingHit;
        }

        /// <summary>
        /// The shoot effect visualizer is optional and may stay null.
        /// </summary>
        [Inject]
        public void Construct(IsGettingHitSignal isGettingHitSignal,
                              [InjectOptional] ShootEffectVisualizer shootEffectVisualizer)
        {
            _shootEffectVisualizer = shootEffectVisualizer;
            _isGettingHitSignal = isGettingHitSignal;
        }

        /// <summary>
        /// _isAlive still holds the previous state here, so the die trigger fires only on the
        /// change from alive to dead; turning alive clears any pending die trigger, and isDead
        /// always mirrors the new state.
        /// </summary>
        private void UpdateIsAliveTriggers(bool isAlive)
        {
            if (_animator && _animator.isInitialized)
            {
                if (isAlive)
                {
                    _animator.ResetTrigger(DieTrigger);
                }
                else if (isAlive != _isAlive)
                {
                    _animator.SetTrigger(DieTrigger);
                }

                _animator.SetBool(IsDeadBool, !isAlive);
            }
        }

        private void ChangeAlive(bool isAlive)
        {
            UpdateIsAliveTriggers(isAlive);

            _isAlive = isAlive;
        }

        /// <summary>
        /// The trigger plays only while alive, but a true value updates the look and attack points
        /// even on a dead unit; a false value only plays the trigger.
        /// </summary>
        private void AttackAt(bool value, Vector3? attackPosition = null)
        {
            if (_animator && _animator.isInitialized && _isAlive)
                _animator.SetTrigger(AttackTrigger);

            if (value)
            {
                _lookPoint = attackPosition;
                _attackPoint = attackPosition;

                _resetLookTime = Time.time + ResetLookTimeout;
            }
        }

        private void Reload(bool value)
        {
            if (!_isAlive) return;

            _animator.SetBool(ReloadBool, value);
        }

        private void IsGettingHit(IsGettingHitSignal.SignalData signalData)
        {
            // The signal carries hits for every unit, so hits on other victims are ignored.
            if (signalData.Victim != _humanUnit) return;

            // Only an Idle body state reacts, so a hit never interrupts shooting, a skill or a
            // pull; hit power is fixed at 1.
            if (_animator && _animator.isInitialized && _isAlive && _bodyAnimationState == AnimationBodyState.Idle)
            {
                _animator.SetFloat(HitPowerFloat, 1);
                _animator.SetTrigger(HitTrigger);
            }
        }

        /// <summary>
        /// Grenades set only the look point, so bullet effects keep aiming at the last attack
        /// target.
        /// </summary>
        private void ThrowGrenade(Vector3? attackPoint)
        {
            if (attackPoint != null)
            {
                _lookPoint = attackPoint.Value;
                _resetLookTime = Time.time + ResetLookTimeout;
            }

            _animator.SetTrigger(GrenadeTrigger);
        }

        public void SetBodyState(AnimationBodyState state)
        {
            _bodyAnimationState = state;
        }

        internal void OnMuzzleEffect()
        {
            if (MuzzleEffect != null)
            {
                MuzzleEffect.Play(true);
            }

            OnBulletEffect();
        }

        internal void OnBulletEffect()
        {
            var weapon = _humanUnit.Weapon.Value;
            if (weapon == null || _attackPoint == null)
            {
                Debug.LogErrorFormat("{0} > can't create bullet, weapon={1}, attackPoint={2}", nameof(HumanUnitSkin), weapon, _attackPoint);
                return;
            }

            // The target is flattened to barrel height so the shot travels level, e.g. barrel at
            // (0,1.5,0) and attack point (10,0,4) give target (10,1.5,4); speed comes from the
            // weapon's AreaOfEffectParameter3.
            _shootEffectVisualizer.CreateShootEffectFor(weapon, new ShootData
            {
                AttackerPoint = BarrelTransform.position,
                Speed = weapon.AreaOfEffectParameter3,
                TargetPoint = new Vector3(_attackPoint.Value.x, BarrelTransform.position.y, _attackPoint.Value.z)
            });
        }

        protected void Awake()
        {
            // Takes the first child Animator whose own GameObject is active; if there is none,
            // Awake returns before OnUpdate is hooked in.
            _animator = GetComponentsInChildren<Animator>().FirstOrDefault(a => a.gameObject.activeSelf);
            if (_animator == null)
            {
                Debug.LogError("Active animator component not found on skin: " + name);
                return;
            }

            _bodyAnimationState = AnimationBodyState.Idle;

            ChangeAlive(true);
            Update = OnUpdate;
        }

        protected void OnEnable()
        {
            // Brings the die and dead parameters up to date when a bound skin is enabled again.
            if (_animator && _humanUnit != null)
            {
                ChangeAlive(_humanUnit.IsFunctional.Value);
            }
        }

        protected void OnUpdate()
        {
            if (_humanUnit == null) return;

            // Polls the model each frame, so death and revival reach the animator within one
            // frame.
            if (_isAlive != _humanUnit.IsFunctional.Value)
            {
                ChangeAlive(_humanUnit.IsFunctional.Value);
            }

            // Dead units stop turning and stop updating their movement animation.
            if (!(_animator && _animator.isInitialized && _humanUnit.IsFunctional.Value)) return;

            // _resetLookTime stays set after expiry, so the look point is cleared again on each
            // later frame until a new attack moves the time forward.
            if (_resetLookTime > 0 && Time.time >= _resetLookTime)
                _lookPoint = null;

            UpdateHeading();
            UpdateAnimation();
        }

        private void UpdateHeading()
        {
            _movementHeading = _humanUnit.HeadingView.Value;

            // Without a look point the body faces the movement heading; Slerp by deltaTime times
            // LookTurnSpeed closes part of the gap each frame.
            _lookHeading = _lookPoint.HasValue ? _humanUnit.Position.Value.ToVector3().HeadingTo(_lookPoint.Value) : _movementHeading;

            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, _lookHeading, 0), Time.deltaTime * LookTurnSpeed);
        }

        private void UpdateAnimation()
        {
            if (!(_animator && _animator.isInitialized)) return;
            if (!_humanUnit.IsFunctional.Value) return;

            if (_humanUnit.IsMoving.Value)
            {
                _animator.SetBool(IsMovingBool, true);

                // Signed angle from movement to look heading, in radians; equal headings give
                // moveX 1 and moveY 0, and a 90 degree difference gives moveX 0 and moveY plus or
                // minus 1.
                var angle = MathExtensions.AngleDeltaSigned(_movementHeading, _lookHeading) * Mathf.Deg2Rad;

                _animator.SetFloat(MoveXFloat, Mathf.Cos(angle));
                _animator.SetFloat(MoveYFloat, Mathf.Sin(angle));
            }
            else
            {
                _animator.SetBool(IsMovingBool, false);
            }
        }

        /// <summary>
        /// Explicit implementations expose the MonoBehaviour's own transform, gameObject and
        /// GetComponent through IComponentSkin.
        /// </summary>
        Transform IComponentSkin.transform { get { return transform; } }
        GameObject IComponentSkin.gameObject { get { return gameObject; } }

        TType IComponentSkin.GetComponent<TType>() { return base.GetComponent<TType>(); }
    }
}
