/*
 * Telegraph form of the scheduled effect: a circle quad sized to the skill's draw radius, with
 * optional show and hide animator triggers. When set to destroy after the cast, it either shrinks
 * the quad to zero or just waits for the delay. Then Hide fires the hide trigger and completes
 * after the extra showing time. The base InitScheduled is replaced without being called, so the
 * root transform is not rescaled here and only CircleQuad is sized.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Network.Service;
using Apocalypse.Utils;
using Apocalypse.View.UI.Tween;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class TelegraphScheduledEffectView : ScheduledSkillEffectView
    {
        private const string ShowTrigger = "ShowTrigger";
        private const string HideTrigger = "HideTrigger";

        [SerializeField]
        protected bool AnimateRadius;

        [SerializeField]
        protected Animator Animator;

        [SerializeField]
        protected Transform CircleQuad;

        /// <summary>
        /// Either the shrink tween or the plain timer; only one is alive at a time.
        /// </summary>
        private IDisposable _animation;

        public override void InitScheduled(Model.Entity.Unit unit, UnitSkill skill, Vector3 tapPosition, bool isToDestroyAfterCastTime)
        {
            var radius = skill.GetDrawRadius();
            // Disposing a leftover animation keeps a reused view from running two Hide schedules.
            if (_animation != null)
            {
                _animation.Dispose();
            }

            if (isToDestroyAfterCastTime)
            {
                // Unlike the base class, the delay also includes the skill's EffectDelay.
                var castDelay = skill.CastTimeSeconds +
                                _tickService.GetTempDelayForPlayerCommand() +
                                skill.EffectDelay;

                if (AnimateRadius && CircleQuad != null)
                {
                    // t runs from 1 to 0 over castDelay, and Hide runs on completion. With a
                    // radius of 2 and t at 0.5, the quad scale is 0.5 * 2 * 2 * 1.35 = 2.7 on each
                    // axis.
                    _animation =
                        TweenAnimation.TweenFloat(1, 0, castDelay)
                            .ProfiledSubscribe(t => UpdateQuadRadius(radius * t), Hide, "TelegraphScheduledEffectView.TweenAnimation");
                }
                else
                {
                    // The timer runs on the main-thread scheduler, so Hide touches the Animator
                    // and the view from Unity's main thread.
                    _animation =
                        Observable.Timer(TimeSpan.FromSeconds(castDelay), Scheduler.MainThread).ProfiledSubscribe(_ => Hide(), "TelegraphScheduledEffectView.Timeout");
                }
            }

            if (Animator != null)
            {
                Animator.SetTrigger(ShowTrigger);
            }

            transform.position = tapPosition;
            // The quad starts at full radius.
            UpdateQuadRadius(radius);
        }

        private void Hide()
        {
            if (Animator != null)
            {
                Animator.SetTrigger(HideTrigger);
            }

            CompleteAfterTimeout(AdditionalShowingTime);
        }

        private void UpdateQuadRadius(float radius)
        {
            if (CircleQuad == null)
            {
                return;
            }

            // All three axes share one scale, so the quad grows uniformly.
            CircleQuad.localScale = new Vector3(
                radius * 2 * GetUnityScale,
                radius * 2 * GetUnityScale,
                radius * 2 * GetUnityScale);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Disposing here stops a pending Hide from running after the view is destroyed.
            if (_animation != null)
            {
                _animation.Dispose();
                _animation = null;
            }
        }
    }
}
