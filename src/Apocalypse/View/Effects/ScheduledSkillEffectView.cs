/*
 * Shows where a scheduled skill will land: the effect is moved to the tap point and scaled to the
 * skill's draw radius. When asked to, it completes itself after the cast time plus the
 * player-command delay. Init places the effect and hands off to the virtual InitScheduled, which
 * subclasses replace; UpdateTargetPosition moves it later. While _isScheduledByPlayer is false,
 * each OnUpdate shows either the normal or the target-locked renderer, depending on whether auto
 * skill targeting has a locked target.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services;
using Apocalypse.Services.Network.Service;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ScheduledSkillEffectView: EffectView, IScheduledEffect
    {
        [SerializeField]
        private float _additionalShowingTime = 0.05f;

        [SerializeField]
        private float _scaleToUnityMeterFactor = 1.35f;

        protected TickService _tickService;

        private ExperimentalAutoSkillTargeting _autoSkillTargeting;

        private bool _isScheduledByPlayer;

        [SerializeField]
        private MeshRenderer _normalView;

        [SerializeField]
        private MeshRenderer _targetLockedView;

        [Inject]
        public void Construct(TickService tickService, ExperimentalAutoSkillTargeting autoSkillTargeting)
        {
            _tickService = tickService;
            _autoSkillTargeting = autoSkillTargeting;

            // += appends OnUpdate to whatever the Update delegate already holds rather than
            // replacing it.
            Update += OnUpdate;
        }

        private void OnUpdate()
        {
            // With no target-locked renderer assigned, nothing is toggled and _normalView keeps
            // its current state.
            if (!_isScheduledByPlayer && _targetLockedView != null)
            {
                var isAutoTargetLocked = _autoSkillTargeting.GetLockedTarget() != null;

                _normalView.enabled = !isAutoTargetLocked;
                _targetLockedView.enabled = isAutoTargetLocked;
            }
        }

        public void Init(string resourceId, ScheduledEffectData model)
        {
            Init(resourceId, model.TapPosition, true);

            InitScheduled(model.Unit, model.Skill, model.TapPosition, model.IsToDestroyAfterCastTime);
        }

        public virtual void InitScheduled(Model.Entity.Unit unit, UnitSkill skill, Vector3 tapPosition, bool isToDestroyAfterCastTime)
        {
            _isScheduledByPlayer = true;
            // For example, a 1s cast time, a 0.2s command delay and a 0.05s additional showing
            // time complete the effect after 1.25s.
            var castDelay = skill.CastTimeSeconds + _tickService.GetTempDelayForPlayerCommand();

            if (isToDestroyAfterCastTime)
            {
                CompleteAfterTimeout(castDelay + _additionalShowingTime);
            }

            var radius = skill.GetDrawRadius();

            transform.position = tapPosition;
            // Scale is the diameter times the unit factor: a radius of 3 with a factor of 1.35
            // gives a uniform scale of 8.1.
            transform.localScale = Vector3.one * radius * 2 * _scaleToUnityMeterFactor;
        }

        protected float AdditionalShowingTime =>_additionalShowingTime;

        protected float GetUnityScale => _scaleToUnityMeterFactor;

        public virtual void UpdateTargetPosition(Vector3 tapPosition)
        {
            transform.position = tapPosition;
        }
    }
}
