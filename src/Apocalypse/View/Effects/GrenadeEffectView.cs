/*
 * Skill effect that throws a grenade along a Bezier arc from the cast point to the target over the
 * skill's timeout. It turns the grenade to face along its path, then hides the grenade and reports
 * completion.
 */
using System;
using Apocalypse.View.Entity;
using Apocalypse.View.UI.Tween;
using UnityEngine;
using Apocalypse.Utils;

namespace Apocalypse.View.Effects
{
	public class GrenadeEffectView : EffectView, ISkillEffect
	{
		[SerializeField]
		protected float ThrowHeight = 1f;
		[SerializeField]
		protected Transform GrenadeTransform;
		[SerializeField]
		protected ParticleSystem TrailParticles;
		[SerializeField]
		protected TelegraphScheduledEffectView TelegraphVisual;

		private IDisposable _tweenAnimation;
		private Vector3 _lastPoint;
		
		public void Init(string resourceId, SkillData model)
		{
			Init(resourceId, model.CastPoint);
			// This writes to the CastPoint field of the passed SkillData, and the arc starts from
			// that point; the base Init above already used the original height.
			model.CastPoint.y = 0.5f;
			GrenadeTransform.position = model.CastPoint;
			GrenadeTransform.gameObject.SetActive(true);
			
			var computedHeight = ThrowHeight;
			// A zero timeout becomes 0.01 seconds so the tween always has a duration.
			var timeout = model.EffectTimeout == 0 ? 0.01f : model.EffectTimeout;

			// Offsetting the previous point keeps the first LookRotation direction from being zero
			// when the first tweened point equals the start.
			_lastPoint = GrenadeTransform.position - new Vector3(-0.01f, 0, 0);
			
			// The control point lies 75% of the way to the target and is raised by half of
			// ThrowHeight: cast point (0,0.5,0), target (8,0,0) and ThrowHeight 1 give
			// (6,0.625,0).
			_tweenAnimation = TweenAnimation.TweenBezierVector3(
					model.CastPoint,
					Vector3.Lerp(model.CastPoint, model.TargetPoint, 0.75f) + Vector3.up * (computedHeight / 2f),
					model.TargetPoint, timeout, 
					TweenAnimation.Easing.SinIn
				)
				.ProfiledSubscribe(point =>
				{
					GrenadeTransform.position = point;
					GrenadeTransform.rotation = Quaternion.LookRotation((point - _lastPoint).normalized, Vector3.up);
					_lastPoint = point;
				},
				() =>
					{
						GrenadeTransform.gameObject.SetActive(false);
						CompleteNow();
					},
				"GrenadeEffectView.Animate");

			if (TrailParticles != null)
			{
				TrailParticles.Play(true);				
			}
		}

		public override void Free()
		{
			base.Free();
			
			_tweenAnimation?.Dispose();
			if (TrailParticles != null)
			{
				TrailParticles.Stop(true);
			}
			_tweenAnimation = null;
		}
	}
}
