/*
 * Turns gameplay signals into floating text popups over units or at fixed screen positions.
 * Construct stores the signals and attaches a handler to each one. Every handler goes through
 * ProcessSignalVisiblity, which runs the matching Process method only when the affected entity is
 * visible to the local player. Every popup comes from the shared pool via CreatePopup, which
 * records an OnHide subscription so RemovePopup can return the popup later; OnDisable disposes
 * those subscriptions, frees the popups and detaches the handlers. Healing is gathered per entity
 * over a short window before one summed popup is shown, while crit damage is shown at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Navigation;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.View;
using Apocalypse.View.UI;
using Apocalypse.View.UI.Tween;
using UniRx;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;

namespace Apocalypse.View.UI
{
    /// <summary>
    /// Scene component whose lifetime bounds the pooled popups it hands out and the heal-batching
    /// subscriptions added with AddTo(this).
    /// </summary>
    public class TextPopupManager : ProfiledMonoBehaviour
    {
        private IsGettingHitSignal _isGettingHitSignal;
        private IsDodgedSignal _isDodgedSignal;
        private HitPointsChanged _hpChangedSignal;
        private EnemyWaveSpawnedSignal _enemyWaveSpawnedSignal;
        private WeaponChangedSignal _weaponChangedSignal;
        private TextPopupSettings _settings;
        private IResourcePool<UITextPopup, UITextPopup.Params> _textPopupPool;
        private PowerupActivatedSignal _powerupActivatedSignal;
        private PowerupDeactivatedSignal _powerupDeactivatedSignal;
        private ContainerActivatedSignal _containerActivatedSignal;
        private ActivatingContainerProgressSignal _activatingContainerProgressSignal;
        private GameTime _gameTime;

        /// <summary>
        /// Holds an entry for each popup handed out by CreatePopup until RemovePopup or OnDisable
        /// takes it out; the value is the popup's OnHide subscription.
        /// </summary>
        private readonly Dictionary<UITextPopup, IDisposable> _textPopupDisposables =
            new Dictionary<UITextPopup, IDisposable>();

        /// <summary>
        /// Holds at most one open batching subject per entity; WrapChangeHitpoints adds the entry,
        /// and its own subscriber removes it once a non-empty batch has been shown.
        /// </summary>
        private readonly Dictionary<Model.Entity.GameEntity, ISubject<ChangeHitpointData>> _hpSubscriptions =
            new Dictionary<Model.Entity.GameEntity, ISubject<ChangeHitpointData>>();

        private readonly Dictionary<IPowerup, UITextPopup> _activePowerups = new Dictionary<IPowerup, UITextPopup>();

        private Dictionary<Model.Entity.Unit, UITextPopup> _unitPopups;

        /// <summary>
        /// Zenject calls this with the injected dependencies. Each handler attached below has a
        /// matching detach in OnDisable, so a new signal needs both lines. The handlers are
        /// attached here rather than in OnEnable, so enabling the component again does not reattach
        /// them.
        /// </summary>
        [Inject]
        public void Construct(TextPopupSettings settings,
            HitPointsChanged hpChangedSignal,
            IsGettingHitSignal isGettingHitSignal, WeaponChangedSignal weaponChangedSignal,
            IsDodgedSignal isDodgedSignal, EnemyWaveSpawnedSignal enemyWaveSpawnedSignal,
            ActivatingContainerProgressSignal activatingContainerProgressSignal,
            ContainerActivatedSignal containerActivatedSignal,
            PowerupActivatedSignal powerupActivatedSignal,
            PowerupDeactivatedSignal powerupDeactivatedSignal,
            IResourcePool<UITextPopup, UITextPopup.Params> textPopupPool, IVisibilityProvider visibilityProvider,
            GameTime gameTime,
            FovObserverCollection observerCollection)
        {
            _settings = settings;
            _textPopupPool = textPopupPool;
            _isGettingHitSignal = isGettingHitSignal;
            _hpChangedSignal = hpChangedSignal;
            _enemyWaveSpawnedSignal = enemyWaveSpawnedSignal;
            _weaponChangedSignal = weaponChangedSignal;
            _powerupActivatedSignal = powerupActivatedSignal;
            _powerupDeactivatedSignal = powerupDeactivatedSignal;
            _isDodgedSignal = isDodgedSignal;
            _containerActivatedSignal = containerActivatedSignal;
            _activatingContainerProgressSignal = activatingContainerProgressSignal;
            _gameTime = gameTime;
            _unitPopups = new Dictionary<Model.Entity.Unit, UITextPopup>();

            _isGettingHitSignal.Event += OnGettingHit;
            _hpChangedSignal.Event += OnHpChanged;
            _enemyWaveSpawnedSignal.Event += ProcessWaveSpawn;
            _weaponChangedSignal.Event += OnWeaponChanged;
            _powerupActivatedSignal.Event += OnPowerupActivated;
            _powerupDeactivatedSignal.Event += OnPowerupDeactivated;
            _isDodgedSignal.Event += OnEntityDodgedDamage;
            _containerActivatedSignal.Event += OnContainerActivated;
            _activatingContainerProgressSignal.Event += OnActivatingContainerProgress;
        }

        protected void OnDisable()
        {
            // Disposing the OnHide subscription before Free means a hide raised while freeing no
            // longer reaches RemovePopup, which would change the dictionary during this loop.
            foreach (var kv in _textPopupDisposables)
            {
                kv.Value.Dispose();
                _textPopupPool.Free(kv.Key);
            }

            // Clearing after the loop rather than inside it keeps the enumeration valid.
            _textPopupDisposables.Clear();

            _isGettingHitSignal.Event -= OnGettingHit;
            _hpChangedSignal.Event -= OnHpChanged;
            _enemyWaveSpawnedSignal.Event -= ProcessWaveSpawn;
            _weaponChangedSignal.Event -= OnWeaponChanged;
            _powerupActivatedSignal.Event -= OnPowerupActivated;
            _powerupDeactivatedSignal.Event -= OnPowerupDeactivated;
            _isDodgedSignal.Event -= OnEntityDodgedDamage;
            _containerActivatedSignal.Event -= OnContainerActivated;
            _activatingContainerProgressSignal.Event -= OnActivatingContainerProgress;
        }

        /// <summary>
        /// Each On* handler only picks the entity the signal concerns and forwards it, with the
        /// matching Process method, to the visibility gate.
        /// </summary>
        private void OnWeaponChanged(WeaponChangedSignal.Data data)
        {
            ProcessSignalVisiblity(data.Unit, data, ProcessWeaponChangedSignal);
        }

        private void OnHpChanged(HitPointsChanged.SignalData data)
        {
            ProcessSignalVisiblity(data.Entity, data, ProcessHitPointSignal);
        }

        private void OnGettingHit(IsGettingHitSignal.SignalData data)
        {
            ProcessSignalVisiblity(data.Victim, data, ProcessGettingHitSignal);
        }

        private void OnEntityDodgedDamage(IsDodgedSignal.SignalData data)
        {
            ProcessSignalVisiblity(data.Target, data, ProcessEntityDodgedDamage);
        }

        private void OnPowerupActivated(PowerupActivatedSignal.Data data)
        {
            ProcessSignalVisiblity(data.Unit, data, ProcessPowerupActivate);
        }

        private void OnPowerupDeactivated(PowerupDeactivatedSignal.Data data)
        {
            ProcessSignalVisiblity(data.Unit, data, ProcessPowerupDeactivate);
        }

        private void OnContainerActivated(ContainerActivatedSignal.Data data)
        {
            ProcessSignalVisiblity(data.Unit, data, ProcessContainerActivated);
        }

        private void OnActivatingContainerProgress(ActivatingContainerProgressSignal.Data data)
        {
            ProcessSignalVisiblity(data.Unit, data, ProcessActivatingContainer);
        }

        private void ProcessPowerupDeactivate(PowerupDeactivatedSignal.Data signal)
        {
            // Looks up the popup recorded for this powerup; an unknown powerup or a null entry
            // leaves nothing to remove.
            UITextPopup powerupPopup = _activePowerups.ContainsKey(signal.Powerup)
                ? _activePowerups[signal.Powerup]
                : null;

            if (powerupPopup == null)
            {
                return;
            }

            RemovePopup(powerupPopup);
        }

        private void ProcessContainerActivated(ContainerActivatedSignal.Data data)
        {
            // Green text rises by FloatDistance from the unit's position over HideTimeout.
            ShowFloatPopup("Activated", data.Unit.Position.Value.ToVector3(), Color.green, _settings.HideTimeout,
                _settings.FloatDistance);
        }

        private void ProcessActivatingContainer(ActivatingContainerProgressSignal.Data data)
        {
            // The timeout is one constant tick, so each popup lasts about a tick and the next
            // progress signal shows a new one; the dots decorator is refreshed every
            // ActivateContainerUpdateTime.
            var popupParams = new UITextPopup.Params()
            {
                Color = _settings.ActivateContainerMessageColor,
                Text = _settings.ActivateContainerMessage,
                Timeout = _gameTime.ConstantTickTime,
                Decorator = UITextDecorator.Type.LoadingDotsAtTheEnd,
                UpdateDecoratorPeriod = _settings.ActivateContainerUpdateTime
            };
            var popup = CreatePopup(popupParams);
            // Tracks the unit's reactive position so the message moves with the unit, shifted by
            // both offsets.
            popup.TrackPosition(data.Unit.Position,
                _settings.UnitTopScreenOffset + _settings.ActivateContainerMessageShift);
        }

        private void ProcessPowerupActivate(PowerupActivatedSignal.Data signal)
        {
            // Null or empty text, as returned for heal and cooldown powerups, shows no popup.
            string text = FormatPowerupMessage(signal.Powerup, signal.Amount);
            if (!string.IsNullOrEmpty(text))
                CreateStaticTextPopup(signal.Unit.Position.Value, text, Color.cyan);
        }

        /// <summary>
        /// Builds a short label from the powerup type, tested in order. Buff and energy values come
        /// from Power; amount is used only by the fallback text.
        /// </summary>
        private string FormatPowerupMessage(IPowerup powerup, float amount)
        {
            if (powerup is HealPowerup)
            {
                return null;
            }

            if (powerup is CooldownPowerup)
            {
                return null;
            }

            if (powerup is BuffPowerup)
            {
                AffectedProperty affectedProperty = ((BuffPowerup)powerup).GetAffectedProperty();
                // Power is a multiplier: 1.25 gives RoundToInt(0.25 * 100) = 25, so a speed buff
                // reads "SPD +25%".
                int percent = Mathf.RoundToInt((powerup.Power - 1) * 100);

                switch (affectedProperty)
                {
                    case AffectedProperty.UnitSpeed:
                        return $"SPD +{percent}%";
                    case AffectedProperty.VisibleRange:
                        return $"+{percent}% VIEW";
                    case AffectedProperty.AttackRadius:
                        return $"AR +{percent}%";
                    case AffectedProperty.WarmupTime:
                        return $"-{percent}% WUP";
                    case AffectedProperty.CritChance:
                        return $"+{percent}% CRIT";
                    case AffectedProperty.WeaponDamage:
                        return $"DMG +{percent}%";
                    default:
                        // An AffectedProperty with no case here throws, so adding a property means
                        // adding a label.
                        throw new ArgumentOutOfRangeException(affectedProperty.ToString());
                }
            }

            if (powerup is ReloadPowerup)
            {
                return "Reload";
            }

            if (powerup is EnergyPowerup)
            {
                // Energy power is read as a fraction: 0.3 gives "+30% E".
                return $"+{Mathf.RoundToInt(powerup.Power * 100)}% E";
            }

            // Any other powerup falls back to its ToString and the raw amount.
            return $"Applied {powerup} +{amount}";
        }

        private void CreateStaticTextPopup(WorldPosition position, string text, Color color)
        {
            CreateStaticTextPopup(position, text, color, _settings.HideTimeout);
        }

        /// <summary>
        /// The popup is placed at the unit's position plus UnitCenterWorldOffset. A Vector3 is
        /// passed by value, so later movement of the unit is not seen.
        /// </summary>
        private void CreateStaticTextPopup(WorldPosition worldPosition, string text, Color color, float timeout)
        {
            var popupParams = new UITextPopup.Params()
            {
                Color = color,
                Text = text,
                Timeout = timeout
            };

            var position = worldPosition.ToVector3() + _settings.UnitCenterWorldOffset;
            var popup = CreatePopup(popupParams);

            popup.FollowPosition(position);
        }

        public UITextPopup CreateFollowTextPopup(ReactiveProperty<WorldPosition> position, string text, Color color)
        {
            return CreateFollowTextPopup(position, text, color, _settings.HideTimeout);
        }

        /// <summary>
        /// Entry point for callers that supply full params. The popup tracks the reactive position
        /// at followOffset and is returned so the caller can hide or remove it.
        /// </summary>
        public UITextPopup CreateFollowTextPopup(ReactiveProperty<WorldPosition> worldPosition,
            UITextPopup.Params popupParams, Vector3 followOffset)
        {
            var popup = CreatePopup(popupParams);
            popup.TrackPosition(worldPosition, followOffset);

            return popup;
        }

        public UITextPopup CreateFollowTextPopup(ReactiveProperty<WorldPosition> worldPosition, string text, Color color,
            float timeout)
        {
            var popupParams = new UITextPopup.Params()
            {
                Color = color,
                Text = text,
                Timeout = timeout
            };
            // The offset here is the negation of UnitCenterWorldOffset, whereas the static
            // variants add it.
            return CreateFollowTextPopup(worldPosition, popupParams, -_settings.UnitCenterWorldOffset);
        }

        /// <summary>
        /// Visibility is read once, when the signal arrives. Work deferred from here, such as heal
        /// batches, is not checked again.
        /// </summary>
        private void ProcessSignalVisiblity<TSignalData>(Model.Entity.GameEntity unit, TSignalData signalData,
            Action<TSignalData> signalProcessFunc)
        {
            if (unit.IsVisibleForLocalPlayer.Value)
            {
                signalProcessFunc(signalData);
            }
        }

        private void ProcessHitPointSignal(HitPointsChanged.SignalData signalData)
        {
            // Only increases in hit points continue. Damage reaches popups through
            // ProcessGettingHitSignal instead, and only when it is a crit.
            if (signalData.Delta <= 0)
            {
                return;
            }

            // Direction is left at zero here, so a heal batch averages to a zero direction.
            var subject = WrapChangeHitpoints(signalData.Entity);
            subject.OnNext(new ChangeHitpointData()
            {
                Damage = signalData.Delta,
                IsCrit = false
            });
        }

        private void ProcessGettingHitSignal(IsGettingHitSignal.SignalData signalData)
        {
            // Non-crit hits produce no popup from this handler.
            if (!signalData.Damage.IsCrit) return;

            // Direction points from attacker to victim, so the number flies away from the
            // attacker. The damage is negated so ProcessHPChange takes its damage branch.
            var direction =
                Vector3.Normalize((signalData.Victim.Position.Value - signalData.Attacker.Position.Value).ToVector3());
            ProcessHPChange(signalData.Victim, direction, -signalData.Damage.DamageValue,
                signalData.Damage.IsCrit);
        }

        private void ProcessEntityDodgedDamage(IsDodgedSignal.SignalData signalData)
        {
            Vector3 initialPosition = signalData.Target.Position.Value.ToVector3();
            Vector3 direction = Vector3.Normalize(
                (signalData.Target.Position.Value - signalData.Attacker.Position.Value).ToVector3());

            // "DODGE" uses the same fall-out distance, time and easing as damage numbers, but with
            // its own skin id.
            var popupParams = new UITextPopup.Params()
            {
                Text = "DODGE",
                Color = Color.white,
                Timeout = _settings.DamageFalloutTime
            };
            var popup = CreatePopup(popupParams, "DodgeTextPopup");
            popup.StartAnchorAnimation(initialPosition + _settings.UnitCenterWorldOffset,
                direction,
                _settings.DamageFalloutDistance,
                _settings.DamageFalloutTime,
                TweenAnimation.Easing.Linear);
        }

        private void SetSingleUnitPopup(Model.Entity.Unit unit, UITextPopup popup)
        {
            if (_unitPopups.ContainsKey(unit))
            {
                UITextPopup previousPopup = _unitPopups[unit];
                if (previousPopup != null)
                {
                    previousPopup.Hide();
                }
            }

            _unitPopups[unit] = popup;
        }

        private void ProcessWeaponChangedSignal(WeaponChangedSignal.Data data)
        {
            var popupParams = new UITextPopup.Params()
            {
                Color = Color.blue,
                Text = "Weapon changed",
                Timeout = _settings.HideTimeout
            };
            // The popup is placed once at the unit's position; the fixed Vector3 does not follow
            // later movement.
            Vector3 position = data.Unit.Position.Value.ToVector3() + _settings.UnitCenterWorldOffset;
            var popup = CreatePopup(popupParams);
            popup.FollowPosition(position);
        }

        private void ProcessWaveSpawn(EnemyWave wave, WorldPosition position)
        {
            // The popup is shown at a fixed screen position whatever the spawn point; the world
            // position only appears inside the text.
            ShowPopup2D($"Spawned wave: {wave.Name} at {position}", new Vector2(0, -0.45f), _settings.InformationColor,
                _settings.MessageHideTimeout);
        }

        /// <summary>
        /// Returns the entity's open subject, or creates one that buffers entries for GrouppingTime
        /// seconds on the main thread. Example: heals of 5 and 7 inside one window arrive as one
        /// list and produce a single "+12" popup.
        /// </summary>
        private ISubject<ChangeHitpointData> WrapChangeHitpoints(Model.Entity.GameEntity enity)
        {
            if (_hpSubscriptions.ContainsKey(enity))
            {
                return _hpSubscriptions[enity];
            }

            var subj = new Subject<ChangeHitpointData>();
            _hpSubscriptions[enity] = subj;
            // Declared before assignment so the subscriber lambda can dispose its own
            // subscription.
            IDisposable subscription = null;
            // Buffer emits a list at the end of every window even when nothing arrived. The Where
            // drops those empty lists, so the entry survives until something is shown.
            subscription = subj
                .Buffer(TimeSpan.FromSeconds(_settings.GrouppingTime), Scheduler.MainThread)
                .Where(damages => damages.Count > 0)
                .ProfiledSubscribe(damages =>
                    {
                        var totalHpChange = 0f;
                        var isCrit = false;
                        var direction = Vector3.zero;
                        // Sums the amounts, marks the batch as crit if any entry was, and sums the
                        // directions for averaging.
                        for (int i = 0; i < damages.Count; i++)
                        {
                            totalHpChange += damages[i].Damage;
                            isCrit |= damages[i].IsCrit;
                            direction += damages[i].Direction;
                        }

                        // Count is above zero here because of the Where filter, so the division is
                        // defined.
                        direction /= damages.Count;

                        // Removing the entry after the first non-empty batch means the next hit
                        // builds a fresh subject and a fresh buffer window. The old subscription
                        // is disposed, which ends its buffer timer.
                        _hpSubscriptions.Remove(enity);
                        subscription.Dispose();
                        ProcessHPChange(enity, direction, totalHpChange, isCrit);
                    },
                    $"{nameof(TextPopupManager)}.{nameof(WrapChangeHitpoints)}")
                .AddTo(this);

            return subj;
        }

        private void ProcessHPChange(Model.Entity.GameEntity enity, Vector3 damageDirection, float totalHpChange,
            bool isCrit)
        {
            // The direction becomes a heading, is jittered by up to plus or minus
            // RandomDamageAngle, and is then passed through ClampAngle with the LimitDamageAngle
            // bounds.
            var heading = damageDirection.GetHeading();
            heading = (UnityEngine.Random.Range(-_settings.RandomDamageAngle, _settings.RandomDamageAngle) + heading);
            heading = ClampAngle(heading, _settings.LimitDamageAngle.x, _settings.LimitDamageAngle.y);

            // Human and core units count as the player's and use the player colour set.
            var isPlayerOwnedUnit = (enity is HumanUnit) || (enity is CoreUnit);
            // Near-zero totals produce no popup.
            if (!Mathf.Approximately(totalHpChange, 0))
            {
                if (totalHpChange < 0)
                {
                    // Picks one of four colours by owner and crit. N0 drops decimals, so -12.4 is
                    // shown as "-12".
                    var color = isPlayerOwnedUnit
                        ? isCrit ? _settings.PlayerCritColor : _settings.PlayerHitColor
                        : isCrit
                            ? _settings.EnemyCritColor
                            : _settings.EnemyHitColor;
                    ShowDamagePopup(
                        totalHpChange.ToString("N0"),
                        enity.Position.Value.ToVector3(),
                        heading.FromHeading(),
                        color,
                        isCrit);
                }
                else
                {
                    var color = isPlayerOwnedUnit ? _settings.PlayerHealColor : _settings.EnemyHealColor;
                    ShowFloatPopup(
                        "+" + totalHpChange.ToString("N0"),
                        enity.Position.Value.ToVector3(),
                        color,
                        _settings.HideTimeout,
                        _settings.FloatDistance,
                        "HealTextPopup");
                }
            }
        }

        /// <summary>
        /// Angles outside [min, max] are returned unchanged; angles inside are pushed to the nearer
        /// bound, and the midpoint goes to min. Example with min 60 and max 120: 100 gives 120, 80
        /// gives 60, 90 gives 60, and 130 stays 130.
        /// </summary>
        private float ClampAngle(float dirAngle, float min, float max)
        {
            if (dirAngle > max || dirAngle < min)
            {
                return dirAngle;
            }

            return dirAngle > min + (max - min) / 2 ? max : min;
        }

        private void ShowPopup2D(string text, Vector2 position, Color color, float timeout)
        {
            var popupParams = new UITextPopup.Params()
            {
                Color = color,
                Text = text,
                Timeout = timeout
            };
            var popup = CreatePopup(popupParams);
            popup.SetScreenPosition(position);
        }

        /// <summary>
        /// The popup starts at the world position plus UnitTopScreenOffset and moves upward by
        /// distance over timeout; skinId selects which kind of popup the pool creates.
        /// </summary>
        private void ShowFloatPopup(string text, Vector3 position, Color color, float timeout, float distance,
            string skinId = "GenericTextPopup")
        {
            var popupParams = new UITextPopup.Params()
            {
                Color = color,
                Text = text,
                Timeout = timeout
            };
            var popup = CreatePopup(popupParams, skinId);
            popup.StartOffsetAnimation(position, _settings.UnitTopScreenOffset, Vector2.up, distance, timeout);
        }

        /// <summary>
        /// The popup moves from the unit centre along direction by DamageFalloutDistance over
        /// DamageFalloutTime, and its timeout matches that time. A crit selects a different skin
        /// id.
        /// </summary>
        private void ShowDamagePopup(string text, Vector3 position, Vector3 direction, Color color, bool isCrit)
        {
            var popupParams = new UITextPopup.Params()
            {
                Color = color,
                Text = text,
                Timeout = _settings.DamageFalloutTime
            };
            var popup = CreatePopup(popupParams, isCrit ? "DamageCritTextPopup" : "DamageTextPopup");
            popup.StartAnchorAnimation(position + _settings.UnitCenterWorldOffset,
                direction,
                _settings.DamageFalloutDistance,
                _settings.DamageFalloutTime,
                TweenAnimation.Easing.Linear);
        }

        /// <summary>
        /// Popups should be created here. The OnHide subscription returns them to the pool through
        /// RemovePopup, and the recorded entry lets OnDisable free any still showing.
        /// </summary>
        public UITextPopup CreatePopup(UITextPopup.Params popupParams, string skinId = "GenericTextPopup")
        {
            var popup = _textPopupPool.Create(skinId, popupParams);
            var disposable = popup.OnHide.ProfiledSubscribe(_ => RemovePopup(popup),
                $"{nameof(TextPopupManager)}.{nameof(RemovePopup)}");
            _textPopupDisposables[popup] = disposable;
            return popup;
        }

        /// <summary>
        /// The subscription is disposed and the entry removed only if the popup is tracked, but
        /// Free is called either way, so popups created straight from the pool can also be returned
        /// here.
        /// </summary>
        public void RemovePopup(UITextPopup popup)
        {
            if (_textPopupDisposables.ContainsKey(popup))
            {
                _textPopupDisposables[popup].Dispose();
                _textPopupDisposables.Remove(popup);
            }

            _textPopupPool.Free(popup);
        }

        /// <summary>
        /// One queued hit-point change; a batch sums Damage, ORs IsCrit and averages Direction.
        /// </summary>
        private struct ChangeHitpointData
        {
            public float Damage;
            public bool IsCrit;
            public Vector3 Direction;
        }
    }
}
