/*
 * Creates and destroys per-unit overlays as the world's unit collections change. Each human unit
 * gets a UIUnitHud typed as own, allied or enemy, and enemies also get a ring effect; robot and
 * core units get a following text popup with a name and colour. Everything made for a unit is
 * stored in a UnitData keyed by that unit, and OnUnitRemoved frees it in one place. The manager
 * also keeps a single ring on the selected unit and spawns fading hit rings on the player's own
 * units. Dispose stops the collection subscriptions, removes every tracked unit, then unhooks the
 * signals and frees the remaining effects.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Model.Config;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Setup.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Entity;
using Apocalypse.View.UI.Tween;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.UI
{
    public class UIUnitManager : IDisposable
    {
        /// <summary>
        /// The hit, enemy and selected ids are passed to UxFollowEffectFactory.Create to choose the
        /// effect.
        /// </summary>
        private const string LocalPlayerCircleEffectId = "LocalPlayerCircle";
        private const string EnemyPlayerCircleEffectId = "EnemyPlayerCircle";
        private const string SelectedPlayerCircleEffectId = "SelectedPlayerCircle";
        private const string HitCircleEffectId = "HitCircle";

        private readonly TextPopupSettings _settings;
        private readonly TextPopupManager _textPopupManager;
        private readonly Canvas _canvas;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly UnitAlianceManager _unitAlianceManager;
        private readonly IsGettingHitSignal _isGettingHitSignal;
        private readonly UxFollowEffectFactory _followEffectPool;
        private readonly PlayerUnitSelectedSignal _playerUnitSelectedSignal;
        private readonly GameSessionData _gameSessionData;
        private readonly IFactory<HumanUnit, UIUnitHud> _unitHudFactory;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// One entry per tracked human, robot or core unit; entries are freed only through
        /// OnUnitRemoved, which Dispose also uses.
        /// </summary>
        private readonly Dictionary<Unit, UnitData> _unitSubscriptions = new Dictionary<Unit, UnitData>();
        /// <summary>
        /// Maps each live hit ring to its hide subscription, so the subscription can find and
        /// dispose itself when the ring hides.
        /// </summary>
        private readonly Dictionary<UxFollowEffectView, IDisposable> _followEffects = new Dictionary<UxFollowEffectView, IDisposable>();

        /// <summary>
        /// The selection ring; at most one exists, and it is replaced on each selection.
        /// </summary>
        private UxFollowEffectView _activeUnitEffect;

        [Inject]
        public UIUnitManager(TextPopupSettings settings, TextPopupManager textPopupManager, World world, Canvas canvas,
            PlayerUnitManager playerUnitManager, UnitAlianceManager unitAlianceManager, IsGettingHitSignal isGettingHitSignal,
            UxFollowEffectFactory followEffectPool, PlayerUnitSelectedSignal playerUnitSelectedSignal, UIUnitHud.Factory unitHudFactory, GameSessionData gameSessionData)
        {
            _unitHudFactory = unitHudFactory;
            if (_settings != null)
            {
                return;
            }
            _textPopupManager = textPopupManager;
            _canvas = canvas;
            _settings = settings;
            _playerUnitManager = playerUnitManager;
            _unitAlianceManager = unitAlianceManager;
            _isGettingHitSignal = isGettingHitSignal;
            _followEffectPool = followEffectPool;
            _playerUnitSelectedSignal = playerUnitSelectedSignal;
            _gameSessionData = gameSessionData;

            _playerUnitSelectedSignal.Event += PlayerUnitSelectedSignalOnEvent;
            _isGettingHitSignal.Event += IsGettingHitSignalOnEvent;

            // Human units take their own add path, robots and cores share OnUnitAdded, and all
            // three collections use OnUnitRemoved.
            world.HumanUnits.ObserveAdd().ProfiledSubscribe(unit => OnHumanUnitAdded(unit.Value), "UIUnitManager.OnHumanUnitAdded").AddTo(_disposables);
            world.HumanUnits.ObserveRemove().ProfiledSubscribe(unit => OnUnitRemoved(unit.Value), "UIUnitManager.OnHumanUnitRemoved").AddTo(_disposables);
            world.RobotUnits.ObserveAdd().ProfiledSubscribe(unit => OnUnitAdded(unit.Value), "UIUnitManager.OnRobotUnitAdded").AddTo(_disposables);
            world.RobotUnits.ObserveRemove().ProfiledSubscribe(unit => OnUnitRemoved(unit.Value), "UIUnitManager.OnRobotUnitRemoved").AddTo(_disposables);
            world.CoreUnits.ObserveAdd().ProfiledSubscribe(unit => OnUnitAdded(unit.Value), "UIUnitManager.OnCoreUnitAdded").AddTo(_disposables);
            world.CoreUnits.ObserveRemove().ProfiledSubscribe(unit => OnUnitRemoved(unit.Value), "UIUnitManager.OnCoreUnitRemoved").AddTo(_disposables);
        }

        private void IsGettingHitSignalOnEvent(IsGettingHitSignal.SignalData signalData)
        {
            // Hit rings appear only for the local player's own units, and only while the victim is
            // alive.
            if (_playerUnitManager.IsPlayerEntity(signalData.Victim))
            {
                if (signalData.Victim.IsAlive.Value)
                {
                    // The direction points from attacker to victim, normalised, and sets the
                    // ring's heading.
                    ShowHitEffect(signalData.Victim, signalData.Attacker, 
                                  Vector3.Normalize((signalData.Victim.Position.Value - signalData.Attacker.Position.Value).ToVector3()));
                }
            }
        }

        private void ShowHitEffect(GameEntity victim, GameEntity attacker, Vector3 damageDirection)
        {
            // The ring comes from the pool and follows the victim's position.
            var hitCircle = _followEffectPool.Create(HitCircleEffectId, victim.Position);
            hitCircle.SetHeading(damageDirection.GetHeading());

            // When the ring hides after fading, it goes back to the pool, and its own subscription
            // is disposed and removed from _followEffects, looked up by the effect.
            _followEffects[hitCircle] = hitCircle.OnHideAsObservable().ObserveOnUpdate().ProfiledSubscribe(effect =>
            {
                _followEffectPool.Free(effect);
                _followEffects[effect].Dispose();
                _followEffects.Remove(effect);
            }, "HitEffect.OnHideAsObservable()");

            hitCircle.FadeOut(_settings.DamageCircleFadeoutTime);
        }

        private void PlayerUnitSelectedSignalOnEvent(HumanUnit humanUnit)
        {
            // Returns the previous selection ring to the pool so only one is shown.
            if (_activeUnitEffect != null)
            {
                _followEffectPool.Free(_activeUnitEffect);
            }

            _activeUnitEffect = _followEffectPool.Create(SelectedPlayerCircleEffectId, humanUnit.Position);
        }

        private void OnHumanUnitAdded(HumanUnit unit)
        {
            // The factory injects the unit into the HUD's Init before the type is set here.
            var hud = _unitHudFactory.Create(unit);

            // Own units show as OwnUnit; for other units friendliness decides both the display
            // type and, below, whether an enemy ring is made.
            var isOwnUnit = _playerUnitManager.IsPlayerEntity(unit);
            var isFriendly = false;
            if (isOwnUnit)
            {
                hud.SetDisplayType(UIUnitHud.DisplayType.OwnUnit);
            }
            else
            {
                isFriendly = _unitAlianceManager.GetIsFriendly(unit);
                hud.SetDisplayType(isFriendly ? UIUnitHud.DisplayType.AlliedUnit : UIUnitHud.DisplayType.EnemyUnit);
            }

            // Passing false keeps the HUD's local layout instead of its world position; as first
            // sibling it sits before the canvas's other children, which draw over it.
            hud.transform.SetParent(_canvas.transform, false);
            hud.transform.SetAsFirstSibling();

            var disposables = new CompositeDisposable();

            var followEffect = CreateFollowEffectForHumanUnit(unit, isOwnUnit, isFriendly);
            // Hides both the HUD and any enemy ring while the unit is not visible and functional.
            unit.IsVisibleAndFunctional.ObserveOnUpdate().ProfiledSubscribe(value =>
            {
                hud.gameObject.SetActive(value);
                if (followEffect != null)
                {
                    followEffect.gameObject.SetActive(value);
                }
            }, "UIUnitManager.IsVisibleAndFunctional").AddTo(disposables);

            // Stores everything so that OnUnitRemoved can dispose the subscription, free the ring
            // and destroy the HUD.
            _unitSubscriptions[unit] = new UnitData
            {
                UnitHud = hud,
                Disposables = disposables,
                Effects = followEffect,
            };
        }

        private void OnUnitAdded(Unit unit)
        {
            // Robot and core units get only a name popup tinted by their relation to the player.
            var parameters = new UITextPopup.Params
            {
                Text = GetUnitName(unit),
                Color = GetColorForUnit(unit),
                Timeout = 0f
            };

            var popup = _textPopupManager.CreateFollowTextPopup(unit.Position, parameters, Vector3.up);

            var disposables = new CompositeDisposable();

            // Each of the two subscriptions also reads the other flag, so a change in either one
            // recomputes the popup's state.
            unit.IsVisibleForLocalPlayer.ObserveOnUpdate()
                .ProfiledSubscribe(x => popup.gameObject.SetActive(x && unit.IsFunctional.Value), "UIUnitManager.UnitIsVisibleForLocalPlayer")
                .AddTo(disposables);
            // The popup shows only while the unit is both functional and visible.
            unit.IsFunctional.ObserveOnUpdate().ProfiledSubscribe(x => popup.gameObject.SetActive(x && unit.IsVisibleForLocalPlayer.Value), "UIUnitManager.UnitIsFunctional").AddTo(disposables);

            _unitSubscriptions[unit] = new UnitData
            {
                PlayerName = popup,
                Disposables = disposables,
            };
        }

        /// <summary>
        /// Returns a ring only for enemies; own and allied units get null, which the callers check.
        /// </summary>
        private UxFollowEffectView CreateFollowEffectForHumanUnit(HumanUnit humanUnit, bool isOwnUnit, bool isFriendly)
        {
            if (humanUnit == null)
            {
                return null;
            }
            if (!isOwnUnit && !isFriendly)
            {
                return _followEffectPool.Create(EnemyPlayerCircleEffectId, humanUnit.Position);
            }
            return null;
        }

        /// <summary>
        /// Unlike the HUD's name, this appends the unit's config id after a space to the player's
        /// name.
        /// </summary>
        private string GetUnitName(Unit unit)
        {
            if (DebugData.IsDebugCoreMode)
            {
                return unit.ConfigId;
            }

            var playerGuid = _playerUnitManager.GetPvpPlayer(unit);
            return _gameSessionData.GetPlayerInfo(playerGuid).Name + " " + unit.ConfigId;
        }

        /// <summary>
        /// Own units take the player colour; only Aliance.SimpleFriendlyHuman counts as allied, and
        /// every other alliance value gets the enemy colour.
        /// </summary>
        private Color GetColorForUnit(Unit unit)
        {
            if (_playerUnitManager.IsPlayerEntity(unit))
            {
                return _settings.PlayerNameColor;
            }
            var isAllied = _unitAlianceManager.GetAliance(unit) == Aliance.SimpleFriendlyHuman;
            return isAllied ? _settings.AllyNameColor : _settings.EnemyNameColor;
        }

        /// <summary>
        /// Does nothing for a unit not in _unitSubscriptions. Each UnitData field is checked
        /// because human and non-human entries fill different fields.
        /// </summary>
        private void OnUnitRemoved(Unit unit)
        {
            if (_unitSubscriptions.ContainsKey(unit))
            {
                UnitData data = _unitSubscriptions[unit];

                if (data.PlayerName != null)
                {
                    _textPopupManager.RemovePopup(data.PlayerName);
                }

                if (data.Disposables != null)
                {
                    // Clearing ends the visibility subscriptions before the HUD they act on is
                    // destroyed.
                    data.Disposables.Clear();
                }

                if (data.Effects != null)
                {
                    _followEffectPool.Free(data.Effects);
                }
                if (data.UnitHud != null)
                {
                    // Destroys the HUD's game object along with its component.
                    Object.Destroy(data.UnitHud.gameObject);
                }
                _unitSubscriptions.Remove(unit);
            }
        }

        public void Dispose()
        {
            // Stopping the collection subscriptions first prevents add or remove callbacks during
            // teardown.
            _disposables.Clear();
            // Copied to an array because OnUnitRemoved removes entries from the dictionary being
            // walked.
            var units = _unitSubscriptions.Keys.ToArray();
            foreach (var unit in units)
            {
                OnUnitRemoved(unit);
            }

            _playerUnitSelectedSignal.Event -= PlayerUnitSelectedSignalOnEvent;
            _isGettingHitSignal.Event -= IsGettingHitSignalOnEvent;

            if (_activeUnitEffect != null)
            {
                _followEffectPool.Free(_activeUnitEffect);
                _activeUnitEffect = null;
            }

            // Disposes the hide subscriptions of hit rings that are still fading.
            foreach (var effect in _followEffects)
            {
                effect.Value.Dispose();
            }
            _followEffects.Clear();
        }

        /// <summary>
        /// Human entries set UnitHud and Effects, with Effects null unless the unit is an enemy;
        /// robot and core entries set PlayerName; both kinds set Disposables.
        /// </summary>
        private struct UnitData
        {
            public UITextPopup PlayerName;
            public UIUnitHud UnitHud;
            public CompositeDisposable Disposables;
            public UxFollowEffectView Effects;
        }
    }
}
