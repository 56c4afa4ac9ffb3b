/*
 * Shows the area of the selected unit's skill while the UI is in skill mode: an outline and/or a
 * dynamic light, plus a decal that follows tap positions. Signals drive it. Entity selection sets
 * _unit. The skill-mode switch sets _skill, toggles the weapon range visualizer and tears
 * everything down when leaving the mode. Decal updates create or move the decal. The per-frame
 * handler redraws the area only when the unit has moved, so _unit must be set while skill mode is
 * on.
 */
using System;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.UI
{
    public class UISkillAreaVisualizer : ProfiledMonoBehaviour
    {
        [SerializeField]
        protected DynamicLight DynamicLight;

        private SwitchUIToSkillModeSignal _switchUIToSkillModeSignal;
        private ExecutiveEntitySelectedSignal _executiveEntitySelectedSignal;
        private UIActionVisualizer _actionVisualizer;
        private UIObjectOutline.Factory _outlineFactory;
        private Unit _unit;
        private UIObjectOutline _outline;
        private IFactory<IVisualizableAction, IVisualizer> _visualizerFactory;
        private UpdateSkillDecalViewSignal _updateSkillDecalViewSignal;
        private UnitSkill _skill;
        private IScheduledEffect _decal;
        private bool _isSkillModeActivated;
        private WorldPosition _lastUnitPosition;
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private EffectFactory _effectFactory;

        [Inject]
        private void Construct(
            Factory<IVisualizableAction, IVisualizer> visualizerFactory,
            UIActionVisualizer actionVisualizer,
            UIObjectOutline.Factory indicatorFactory,
            SwitchUIToSkillModeSignal skillModeSignal,
            UpdateSkillDecalViewSignal updateSkillDecalViewSignal,
            ExecutiveEntitySelectedSignal executiveEntitySelectedSignal,
            EffectFactory effectFactory
        )
        {
            _effectFactory = effectFactory;
            _actionVisualizer = actionVisualizer;
            _visualizerFactory = visualizerFactory;
            _outlineFactory = indicatorFactory;
            _switchUIToSkillModeSignal = skillModeSignal;
            _executiveEntitySelectedSignal = executiveEntitySelectedSignal;
            _updateSkillDecalViewSignal = updateSkillDecalViewSignal;
            _switchUIToSkillModeSignal.Event += SwitchUiToSkillModeSignal;
            _executiveEntitySelectedSignal.Event += UpdateSelectedEntity;
            _updateSkillDecalViewSignal.Event += OnUpdateSkillDecalView;

            // The light stays hidden until a skill with a dynamic light visualizer is drawn.
            DynamicLight.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            _switchUIToSkillModeSignal.Event -= SwitchUiToSkillModeSignal;
            _executiveEntitySelectedSignal.Event -= UpdateSelectedEntity;
            _updateSkillDecalViewSignal.Event -= OnUpdateSkillDecalView;
            _disposables.Dispose();
            base.OnDestroy();
        }

        private void Awake()
        {
            // Assigns OnUpdate as this component's per-frame update handler.
            Update = OnUpdate;
        }

        private void OnUpdateSkillDecalView(Vector3 tapPos)
        {
            if (_decal == null)
            {
                // The first update creates the decal from the current skill's ConfigId, so a skill
                // must already be set; IsToDestroyAfterCastTime false keeps it alive until
                // RemoveDecal. Later updates only move it.
                _decal = _effectFactory.CreateScheduledEffectFor(_skill.ConfigId, true, new ScheduledEffectData()
                {
                    Unit = _skill.GetOwner(),
                    Skill = _skill,
                    TapPosition = tapPos,
                    IsToDestroyAfterCastTime = false
                });
            }
            else
            {
                _decal.UpdateTargetPosition(tapPos);
            }
        }

        private void SwitchUiToSkillModeSignal(SwitchUIToSkillModeSignal.Data data)
        {
            // Switching to another skill, or to none, completes the old decal; re-sending the same
            // skill keeps it.
            if (_skill != data.Skill)
            {
                RemoveDecal();
            }

            _skill = data.Skill;
            _isSkillModeActivated = _skill != null;
            // Cases: no skill leaves visualize true, so weapon range shows; a skill applied
            // immediately on the caster also keeps it true; any other skill hides the weapon
            // range.
            var visualizeOnAoe = _skill != null && !_skill.IsApplyingImmediatelyOnCaster();
            var visualize = !_isSkillModeActivated;
            if (_isSkillModeActivated && !visualizeOnAoe)
            {
                visualize = true;
            }
            _actionVisualizer.EnableWeaponRangeVisualizer(visualize);
            if (_isSkillModeActivated)
            {
                // Resetting the last position to (-999, -999) makes the next OnUpdate redraw
                // unless the unit stands within 0.01 of that point.
                _lastUnitPosition = new WorldPosition(-999, -999);
            }
            else
            {
                RemoveOutline();
                RemoveDecal();
                DynamicLight.gameObject.SetActive(false);
                _disposables.Clear();
            }
        }

        private void OnUpdate()
        {
            if (_isSkillModeActivated == false)
                return;

            // A squared distance above 0.0001 means the unit moved more than 0.01, which triggers
            // a redraw.
            if (WorldPosition.DistanceSqr(_lastUnitPosition, _unit.Position.Value) > 0.0001f)
            {
                DrawSkillArea();
                _lastUnitPosition = _unit.Position.Value;
            }
        }

        private void DrawSkillArea()
        {
            // Disposes the previous outline before a new one may be created.
            RemoveOutline();

            var visualizer = _visualizerFactory.Create(_skill);
            var dynamicLightVisualizer = visualizer as IDynamicLightVisualizer;
            
            // An outline is made for visualizers without a dynamic light, or for dynamic light
            // ones that ask for it.
            if (dynamicLightVisualizer == null || dynamicLightVisualizer.IsOutlineRequired)
            {
                _outline = _outlineFactory.Create();
                _outline.Init(visualizer);
            }

            // The light is active only for dynamic light visualizers; it is placed at the
            // visualizer position, given its radius and layer mask, then rebuilt.
            DynamicLight.gameObject.SetActive(dynamicLightVisualizer != null);
            if (dynamicLightVisualizer != null)
            {
                DynamicLight.transform.position = visualizer.Position;
                DynamicLight.EnableRendering(true);
                DynamicLight.LightRadius = dynamicLightVisualizer.Radius;
                DynamicLight.Layer.value = dynamicLightVisualizer.Mask;
                DynamicLight.Rebuild();
            }
        }

        private void RemoveOutline()
        {
            if (_outline != null)
            {
                _outline.Dispose();
            }
        }

        private void RemoveDecal()
        {
            if (_decal != null)
            {
                // Completing and clearing the reference makes the next decal update create a fresh
                // decal.
                _decal.CompleteNow();
                _decal = null;
            }
        }

        private void UpdateSelectedEntity(GameEntity entity)
        {
            _unit = entity as Unit;
            // Selecting any entity drops the subscriptions; a non-Unit selection also turns the
            // weapon range visualizer off.
            _disposables.Clear();
            if (_unit == null)
            {
                _actionVisualizer.EnableWeaponRangeVisualizer(false);
            }
        }
    }
}
