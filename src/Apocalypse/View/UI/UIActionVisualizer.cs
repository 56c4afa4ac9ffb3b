/*
 * Drives outline hints and the selected unit's attack-range view from injected signals. Construct
 * subscribes four handlers and OnDestroy removes them. A hint asks the factory for a visualizer,
 * takes a pooled outline for it, records it in _visualizers and schedules its removal after
 * OutlineRemoveTimeout. Selecting a unit drops the current hint outline, then subscribes to that
 * unit's Weapon stream so each weapon binds one shared range view and shows it. The range view's
 * visibility always passes through EnableWeaponRangeVisualizer, where the global setting can force
 * it hidden.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Profiler;
using UniRx;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.UI
{
    /// <summary>
    /// Shows an outline for hinted actions and the attack range of the selected unit; it listens to
    /// signals from Construct until OnDestroy.
    /// </summary>
    public class UIActionVisualizer : ProfiledMonoBehaviour
    {
        /// <summary>
        /// Passed as the removal timeout for hint outlines; any value above zero makes
        /// CreateVisualizer schedule removal.
        /// </summary>
        private const double OutlineRemoveTimeout = 1.0f;
        private const double WeaponRangeTimeout = 0;

        /// <summary>
        /// Effect id given to the follow-effect factory the first time a range view is created.
        /// </summary>
        private const string SelectedPlayerAttackRangeEffectId = "SelectedPlayerAttackRange";

        /// <summary>
        /// The action whose outline came from the last hint; it is looked up to free that outline
        /// before the next hint or on a selection.
        /// </summary>
        private IVisualizableAction _hintedAction;

        private UIObjectOutline.Pool _outlinerPool;
        /// <summary>
        /// May return null, in which case no outline is shown for the action.
        /// </summary>
        private IFactory<IVisualizableAction, IVisualizer> _visualizerFactory;

        private Weapon _weaponRangeAction;
        private bool _isEnabled;
        /// <summary>
        /// Subscription to the selected unit's Weapon stream; replaced on each unit selection and
        /// disposed in OnDestroy.
        /// </summary>
        private IDisposable _weaponSubscriber;

        // One visualizer can be created per one object
        private IVisualizer _singleVisualizer;

        private HintActionSignal _hintSignal;
        private ExecutiveEntitySelectedSignal _executiveEntitySelectedSignal;
        private PlayerUnitScheduledSkillSignal _scheduledSkillSignal;
        private UnitEndApplySkillSignal _endApplySkillSignal;
        /// <summary>
        /// Single range view shared by all selections, created lazily and returned to the
        /// follow-effect pool in OnDestroy.
        /// </summary>
        private UxUnitAttackRange _activeUnitAttackRange;
        private UxFollowEffectFactory _followEffectPool;
        private GameSettings _gameSettings;

        /// <summary>
        /// Maps each visualized action to its pooled outline, so the outline can be freed when the
        /// action's visualization is removed.
        /// </summary>
        private readonly Dictionary<IVisualizableAction, UIObjectOutline> _visualizers = new Dictionary<IVisualizableAction, UIObjectOutline>();

        /// <summary>
        /// Called by Zenject on injection; OnDestroy unsubscribes from these same four signals, so
        /// it expects this method to have run.
        /// </summary>
        [Inject]
        public void Construct(Factory<IVisualizableAction, IVisualizer> visualizerFactory, GameSettings gameSettings, UIObjectOutline.Pool outlinerPool, HintActionSignal hintSignal,
            ExecutiveEntitySelectedSignal executiveEntitySelectedSignal, UxFollowEffectFactory follotEffectFactory, PlayerUnitScheduledSkillSignal scheduledSkillSignal,
            UnitEndApplySkillSignal endApplySkillSignal)
        {
            _gameSettings = gameSettings;
            _followEffectPool = follotEffectFactory;
            _visualizerFactory = visualizerFactory;
            _outlinerPool = outlinerPool;
            _hintSignal = hintSignal;
            _executiveEntitySelectedSignal = executiveEntitySelectedSignal;
            _scheduledSkillSignal = scheduledSkillSignal;
            _endApplySkillSignal = endApplySkillSignal;

            _hintSignal.Event += OnHintSignal;
            _executiveEntitySelectedSignal.Event += OnExecutiveEntitySelected;
            _scheduledSkillSignal.Event += OnScheduledSkillSignal;
            _endApplySkillSignal.Event += OnEndApplySkillSignal;
        }

        protected override void OnDestroy()
        {
            _hintSignal.Event -= OnHintSignal;
            _executiveEntitySelectedSignal.Event -= OnExecutiveEntitySelected;
            _scheduledSkillSignal.Event -= OnScheduledSkillSignal;
            _endApplySkillSignal.Event -= OnEndApplySkillSignal;

            // Frees the shared range view so a later selection in another instance creates a fresh
            // one from the pool.
            if (_activeUnitAttackRange != null)
            {
                _followEffectPool.Free(_activeUnitAttackRange);
                _activeUnitAttackRange = null;
            }

            if (_weaponSubscriber != null)
            {
                _weaponSubscriber.Dispose();
                _weaponSubscriber = null;
            }

            // Base cleanup runs last, after the signal handlers are gone, so no handler fires
            // during it.
            base.OnDestroy();
        }

        private void OnEndApplySkillSignal(UnitEndApplySkillSignal.Data data)
        {
            // Shows the range again once a skill finishes applying, still subject to the global
            // setting.
            EnableWeaponRangeVisualizer(true);
        }

        private void OnScheduledSkillSignal(PlayerUnitScheduledSkillSignal.Data data)
        {
        }

        private void OnExecutiveEntitySelected(GameEntity entity)
        {
            // The hint outline is dropped on any selection; a non-unit selection then returns,
            // leaving the previous weapon subscription and range view as they were.
            if (_hintedAction != null)
            {
                RemoveVisualizer(_hintedAction);
            }

            if (!(entity is Unit))
            {
                return;
            }

            // The previous unit's subscription is disposed before the new unit's is made; each of
            // its weapon emissions rebinds the range.
            if (_weaponSubscriber != null)
            {
                _weaponSubscriber.Dispose();
            }

            _weaponSubscriber = ((Unit) entity).Weapon
                .ProfiledSubscribe(x =>
                {
                    BindAttackRangeVisualizer(x);

                    EnableWeaponRangeVisualizer(true);
                }, $"{nameof(UIActionVisualizer)}.{nameof(OnExecutiveEntitySelected)}");
        }

        private void BindAttackRangeVisualizer(Weapon weapon)
        {
            // The range effect is created once and then rebound to later weapons, so repeated
            // selections reuse the same view.
            if (_activeUnitAttackRange == null)
            {
                var followEffectView = _followEffectPool.Create(SelectedPlayerAttackRangeEffectId, weapon.Position);

                _activeUnitAttackRange = followEffectView.GetComponent<UxUnitAttackRange>();
            }

            _activeUnitAttackRange.BindWeapon(weapon);
        }

        private void OnHintSignal(IVisualizableAction action)
        {
            CreateSingleVisualizer(action, OutlineRemoveTimeout);
        }

        /// <summary>
        /// Hinting A and then B frees A's outline at once and leaves B's under the timeout; hinting
        /// the same action twice frees and rebuilds its outline.
        /// </summary>
        private void CreateSingleVisualizer(IVisualizableAction action, double removeTimeout)
        {
            if (_hintedAction != null)
            {
                RemoveVisualizer(_hintedAction);
            }

            CreateVisualizer(action, removeTimeout);

            _hintedAction = action;
        }

        /// <summary>
        /// When the factory returns null nothing is pooled and the dictionary is untouched.
        /// </summary>
        private void CreateVisualizer(IVisualizableAction action, double removeTimeout)
        {
            if (_singleVisualizer != null)
            {
                _singleVisualizer.Dispose();
            }

            var visualizer = _visualizerFactory.Create(action);
            if (visualizer != null)
            {
                _singleVisualizer = visualizer;

                var outline = _outlinerPool.GetObject(visualizer);
                // Parented under this component so the outline sits in its hierarchy.
                outline.transform.parent = transform;

                // Remove visualizer after specified timeout
                if (removeTimeout > 0)
                {
                    outline
                        .RemoveAfterTimeout(removeTimeout, () =>
                        {
                            // The visualizer is disposed by the timeout; the outline goes back to
                            // the pool through RemoveVisualizer.
                            visualizer.Dispose();
                            RemoveVisualizer(action);
                        });
                }
                // The indexer overwrites any entry already held for the same action.
                _visualizers[action] = outline;
            }
        }

        /// <summary>
        /// Frees the pooled outline and drops its entry; the visualizer itself is not disposed
        /// here.
        /// </summary>
        private void RemoveVisualizer(IVisualizableAction action)
        {
            // Missing keys are ignored, so removing twice after a timeout does nothing.
            if (_visualizers.ContainsKey(action))
            {
                var outline = _visualizers[action];
                _visualizers.Remove(action);
                _outlinerPool.FreeObject(outline);
            }
        }

        /// <summary>
        /// Has no effect until a unit selection has created the range view.
        /// </summary>
        public void EnableWeaponRangeVisualizer(bool isToEnable)
        {
            if (_activeUnitAttackRange != null)
            {
                // The global setting wins over the requested state, so the range stays hidden
                // whatever the caller asks.
                if (_gameSettings.DisableWeaponRangeVisualizer)
                {
                    _activeUnitAttackRange.gameObject.SetActive(false);
                }
                else
                {
                    _activeUnitAttackRange.gameObject.SetActive(isToEnable);
                }
            }
        }
    }
}
