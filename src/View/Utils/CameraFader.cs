/*
 * Covers the screen with FadeTexture, drawn in OnGUI at depth FadeDepth and tinted by an alpha
 * that FadeOut tweens to 1 and FadeIn tweens to 0 over FadeDuration. Only one tween is held in
 * _animation; each fade call and OnDestroy dispose of it first, so a new fade takes over from the
 * current alpha.
 */
using System;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI.Tween;
using UnityEngine;

namespace View.Utils
{
    public class CameraFader : ProfiledMonoBehaviour
    {
        [SerializeField] protected Texture2D FadeTexture;
        [SerializeField] protected int FadeDepth = 0;
        [SerializeField] protected float FadeDuration;
        
        private float _alpha;
        private IDisposable _animation;

        protected void Awake()
        {
            _alpha = 0;
        }

        protected void OnGUI()
        {
            if (_alpha < 0.01f)
            {
                return;
            }
            
            GUI.color = new Color(1f, 1f, 1f, _alpha);
            GUI.depth = FadeDepth;

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
        }

        public void FadeIn(bool immediate = false)
        {
            if (_animation != null)
            {
                _animation.Dispose();
                _animation = null;
            }

            // The early return comes after disposal, so a call that finds its target already
            // reached still stops a running tween.
            if (_alpha < 0.01f)
            {
                return;
            }

            if (immediate)
            {
                _alpha = 0;
            }
            else
            {
                // The tween starts from the current alpha and runs for the full FadeDuration, so a
                // fade-out interrupted at 0.5 fades in from 0.5 over the whole FadeDuration.
                _animation = TweenAnimation.TweenFloat(_alpha, 0, FadeDuration)
                    .ProfiledSubscribe(a => _alpha = a, "CameraFader.FadeIn");
            }
        }

        public void FadeOut(bool immediate = false)
        {
            if (_animation != null)
            {
                _animation.Dispose();
                _animation = null;
            }
            
            if (_alpha > 0.99f)
            {
                return;
            }
            if (immediate)
            {
                _alpha = 1;
            }
            else
            {
                _animation = TweenAnimation.TweenFloat(_alpha, 1, FadeDuration)
                    .ProfiledSubscribe(a => _alpha = a, "CameraFader.FadeOut");
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_animation != null)
            {
                _animation.Dispose();
                _animation = null;
            }
        }
    }
}
