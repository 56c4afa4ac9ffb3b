/*
 * Drives a unit's Animator and transform from the model's reactive state. Init subscribes to the
 * unit's functional flag, its weapon and its heading, and hooks the hit signal, so Construct must
 * have injected that signal first. While the unit is functional, a 0.2 s interval samples heading
 * and position and turns their rates of change into normalized turn and move floats. Alive and
 * dead transitions, attacks and hits fire animator triggers. Every subscription goes into one
 * CompositeDisposable, so Free and Dispose stop them all at once.
 */
using System;
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.Entity
{
    [RequireComponent(typeof(BoxCollider))]
    public class HumanUnitSkinLegacy : ProfiledMonoBehaviour, Utils.ISkinResource<Unit>, IComponentSkin
    {
        /// <summary>
        /// Animator float parameters, set from the turn and move rates in UpdateAnimation.
        /// </summary>
        private const string TurnParam = "turn";
        private const string MoveParam = "move";

        private const string DieTrigger = "die";
        private const string ResurrectTrigger = "resurrect";
        private const string AttackTrigger = "attack";
        private const string HitTrigger = "hit";
        /// <summary>
        /// Seconds between UpdateAnimation samples, and the divisor that turns per-sample deltas
        /// into per-second rates.
        /// </summary>
        private const float UpdateInterval = 0.2f;

        /// <summary>
        /// Speed in units per second that maps to a move value of 1; faster movement clamps to 1.
        /// </summary>
        [SerializeField]
        protected float MovementAnimationFactor;
        /// <summary>
        /// Turn rate in degrees per second that maps to a turn value of 1; faster turns clamp to 1.
        /// </summary>
        [SerializeField]
        protected float TurnAnimationFactor;
        [SerializeField]
        protected int ResourcePreloadAmount;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private Animator _animator;
        private IsGettingHitSignal _isGettingHitSignal;
        private float _prevHeading;
        private Vector3 _prevPosition;
        private Unit _unit;
        /// <summary>
        /// Interval subscription that runs UpdateAnimation, started only while the unit is
        /// functional.
        /// </summary>
        private IDisposable _updateStream;
        /// <summary>
        /// Subscription to the current weapon's attacks, replaced whenever the weapon changes.
        /// </summary>
        private IDisposable _weaponOnAttack;

        public int PreloadAmount { get { return ResourcePreloadAmount; } }

        public string ResourceId { get; private set; }

        public void Init(string resourceId, Unit unit)
        {
            _unit = unit;
            ResourceId = resourceId;
            // Seeds the previous heading so the first sample does not see a jump from zero.
            _prevHeading = _unit.HeadingView.Value;

            _unit.IsFunctional
                .ObserveOnUpdate().ProfiledSubscribe(x =>
                {
                    // Triggers are refreshed on every change. The sampling interval is then
                    // stopped when the unit stops functioning and started again when it functions.
                    UpdateIsAliveTriggers(x);
                    if (!x)
                    {
                        if (_updateStream != null)
                        {
                            _updateStream.Dispose();
                        }
                    }
                    else
                    {
                        // The interval also goes into _disposables, so Free or Dispose stops it
                        // even while the unit is still functional.
                        _updateStream = Observable.Interval(TimeSpan.FromSeconds(UpdateInterval), Scheduler.MainThread)
                                                  .ProfiledSubscribe(_ => UpdateAnimation(), "HumanUnitSkinLegacy.UpdateAnimation")
                                                  .AddTo(_disposables);
                    }
                }, "HumanUnitSkinLegacy.IsFunctional")
                .AddTo(_disposables);
            _unit.Weapon.ProfiledSubscribe(newWeapon =>
            {
                // Drops the previous weapon's attack subscription so only the current weapon fires
                // the attack trigger.
                if (_weaponOnAttack != null)
                {
                    _weaponOnAttack.Dispose();
                }
                _weaponOnAttack = newWeapon.OnAttack.ObserveOnUpdate().ProfiledSubscribe(target =>
                {
                    if (_animator != null && _animator.isInitialized)
                    {
                        _animator.SetTrigger(AttackTrigger);
                    }
                }, "HumanUnitSkinLegacy.OnAttack").AddTo(_disposables);
                // Attacks of the new weapon originate from this skin's transform.
                newWeapon.BarrelTransform = transform;
            }, "HumanUnitSkinLegacy.Weapon").AddTo(_disposables);
            // Repeat resubscribes if the heading sequence completes, and each heading becomes a
            // rotation in degrees about the Y axis.
            _unit.HeadingView.Repeat().ObserveOnUpdate()
                 .ProfiledSubscribe(newHeading => transform.rotation = Quaternion.Euler(0, newHeading, 0), "HumanUnitSkinLegacy.unit.HeadingView")
                 .AddTo(_disposables);
            // The signal is raised for every victim, and IsGettingHit filters it down to this
            // unit.
            _isGettingHitSignal.Event += IsGettingHit;
        }

        public void Free()
        {
            // Clears the unit and interval references so a reused skin starts clean; Clear
            // disposes every subscription but leaves the container usable for the next Init.
            _unit = null;
            _updateStream = null;
            _disposables.Clear();
            _isGettingHitSignal.Event -= IsGettingHit;
        }

        public void Dispose()
        {
            // Same teardown as Free, except that the unit reference is kept.
            _disposables.Clear();
            _isGettingHitSignal.Event -= IsGettingHit;
        }

        [Inject]
        public void Construct(IsGettingHitSignal isGettingHitSignal)
        {
            _isGettingHitSignal = isGettingHitSignal;
        }

        /// <summary>
        /// Does nothing until Awake has found an initialized animator. When alive, it clears die
        /// and fires resurrect only if the controller declares that parameter; when dead, it clears
        /// resurrect if present and fires die. Clearing the opposite trigger keeps a pending one
        /// from firing after the state flips.
        /// </summary>
        private void UpdateIsAliveTriggers(bool isAlive)
        {
            if (_animator == null || !_animator.isInitialized)
            {
                return;
            }

            if (isAlive)
            {
                _animator.ResetTrigger(DieTrigger);
                if (_animator.parameters.Any(x => x.name.Equals(ResurrectTrigger)))
                {
                    _animator.SetTrigger(ResurrectTrigger);
                }
            }
            else
            {
                if (_animator.parameters.Any(x => x.name.Equals(ResurrectTrigger)))
                {
                    _animator.ResetTrigger(ResurrectTrigger);
                }
                _animator.SetTrigger(DieTrigger);
            }
        }

        private void IsGettingHit(IsGettingHitSignal.SignalData signalData)
        {
            // Reference comparison, so only hits on this skin's own unit play the hit animation.
            if (signalData.Victim != _unit)
            {
                return;
            }

            if (_animator != null && _animator.isInitialized)
            {
                _animator.SetTrigger(HitTrigger);
            }
        }

        protected void Awake()
        {
            // Searches children including inactive ones. The floats and alive triggers are reset
            // here, before any unit is bound.
            _animator = GetComponentInChildren<Animator>(true);
            _animator.SetFloat(TurnParam, 0f);
            _animator.SetFloat(MoveParam, 0f);

            UpdateIsAliveTriggers(true);
        }

        protected void OnEnable()
        {
            if (_animator != null && _unit != null && !_unit.IsFunctional.Value)
            {
                // A re-enabled skin whose unit is already non-functional gets the die trigger
                // again so it shows the death state.
                UpdateIsAliveTriggers(isAlive: false);
            }
        }

        protected void UpdateAnimation()
        {
            // A missing or uninitialized animator, or a dead unit, leaves the floats as they were
            // last set.
            if (!_animator || !_animator.isInitialized)
            {
                return;
            }

            if (!_unit.IsFunctional.Value)
            {
                return;
            }
            var heading = _unit.HeadingView.Value;
            var position = transform.position;

            // Degrees changed per sample, divided by UpdateInterval, gives degrees per second,
            // which is then divided by TurnAnimationFactor and clamped to 0..1. Example: heading
            // 10 to 40 is 30 / 0.2 = 150 deg/s, and with factor 300 the turn value is 0.5.
            // Approximately equal headings give exactly 0.
            _animator.SetFloat(TurnParam, Mathf.Clamp01(Mathf.Approximately(_prevHeading, heading) ? 0f : Mathf.Abs(heading - _prevHeading) / UpdateInterval / TurnAnimationFactor));
            // Move speed is derived the same way: moving 1 unit in 0.2 s is 5 units/s, and with
            // factor 10 that gives 0.5.
            _animator.SetFloat(MoveParam, Mathf.Clamp01(((_prevPosition - position).magnitude / UpdateInterval) / MovementAnimationFactor));

            // Stores this sample as the baseline for the next tick.
            _prevHeading = heading;
            _prevPosition = position;
        }

        /// <summary>
        /// The explicit IComponentSkin members forward to the inherited Unity transform, gameObject
        /// and GetComponent.
        /// </summary>
        Transform IComponentSkin.transform
        {
            get
            {
                return transform;
            }
        }

        GameObject IComponentSkin.gameObject
        {
            get
            {
                return gameObject;
            }
        }

        TType IComponentSkin.GetComponent<TType>()
        {
            return GetComponent<TType>();
        }
    }
}
