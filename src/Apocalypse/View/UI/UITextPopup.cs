/*
 * A pooled text popup that is initialised with a skin id and Params, then animates either its
 * followed world position or its screen offset with a tween. Init applies the text, colour, hide
 * timeout and an optional text decorator, and enables rendering. Free disposes the running tween
 * and hides the popup for reuse. Each frame the decorator may rewrite the text, and in the late
 * update the popup's graphics are turned off while the camera zoom exceeds the Params limit.
 */
using System;
using Apocalypse.Services;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.UI.Tween;
using Apocalypse.View.Utils;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.View.UI
{
    using Profiler;

    public class UITextPopup : UIDynamicObject, ISkinResource<UITextPopup.Params>, IComponentSkin
    {
        public class Params
        {
            /// <summary>
            /// Applied only when Text is non-empty.
            /// </summary>
            public Color? Color;
            public UITextDecorator.Type Decorator;
            public string Text;
            public float UpdateDecoratorPeriod;
            /// <summary>
            /// A negative value disables zoom-based hiding. Otherwise graphics render only while
            /// the camera zoom percent is at or below this value.
            /// </summary>
            public float MaxZoomPercent = -1f;
            public float Timeout = 1f;
        }

        internal static class SkinIds
        {
            public const string GenericSkin = "GenericTextPopup";
            public const string DamageSkin = "DamageTextPopup";
            public const string DamageCritSkin = "DamageCritTextPopup";
            public const string PowerupSkin = "PowerupTextPopup";
            public const string HealSkin = "HealTextPopup";
            public const string DodgeSkin = "DodgeTextPopup";
            public const string MineTimerSkin = "MineTimerTextPopup";
            public const string RessurectSkin = "ResurrectTextPopup";
        }

        private CameraController _cameraController;
        private Params _state;

        [SerializeField] private Text _textRef;

        protected Text TextRef
        {
            get
            {
                // Falls back to a Text on the same object when none is assigned in the inspector,
                // then caches it.
                if(_textRef == null)
                {
                    // ReSharper disable once Unity.NoNullPropagation
                    _textRef = GetComponent<Text>();
                }

                return _textRef;
            }
        }

        private IDisposable _tweenAnimation;

        [SerializeField] public Animation Animation;
        
        private UITextDecorator _uiDecorator;
        
        public virtual void Init(string resourceId, Params state)
        {
            ResourceId = resourceId;
            _state = state;
            _uiDecorator = _state.Decorator == UITextDecorator.Type.None
                               ? null
                               : new UITextDecorator(_state.Decorator, _state.UpdateDecoratorPeriod);

            // An empty text keeps whatever this pooled object showed on its previous use, and the
            // colour is left unchanged as well.
            if(!string.IsNullOrEmpty(state.Text))
            {
                TextRef.text = state.Text;

                if(state.Color.HasValue)
                {
                    TextRef.color = state.Color.Value;
                }
            }

            ResetHideTimeout(state.Timeout);
            gameObject.SetActive(true);
            
            if (Animation != null)
            {
                // Plays the default clip and stops any other clips on this Animation.
                Animation.Play(PlayMode.StopAll);
            }

            // Forces the graphics on, since UpdateRendering skips its work when the flag already
            // matches.
            UpdateRendering(true);
        }

        [SerializeField] protected int ResourcePreloadAmount;
        public string ResourceId { get; private set; }

        public int PreloadAmount => ResourcePreloadAmount;

        public void Free()
        {
            _state = null;

            // Disposes the running tween so it no longer moves a popup that has gone back to the
            // pool.
            if(_tweenAnimation != null)
            {
                _tweenAnimation.Dispose();
                _tweenAnimation = null;
            }

            Hide();
        }

        protected override void Awake()
        {
            base.Awake();
            // Hooks OnUpdate into the base class's Update member.
            Update = OnUpdate;
        }

        protected virtual void OnUpdate()
        {
            if (_uiDecorator != null)
            {
                _uiDecorator.Decorate(TextRef, _state.Text);
            }
        }

        public void StartAnchorAnimation(
            Vector3 position,
            Vector3 direction,
            float distance,
            float duration,
            TweenAnimation.Easing easing = null)
        {
            // Only one tween runs at a time, so starting a new animation disposes the previous
            // one.
            if(_tweenAnimation != null)
            {
                _tweenAnimation.Dispose();
                _tweenAnimation = null;
            }

            // Sets the start position now and runs the late-update pass immediately, including the
            // zoom check, instead of waiting for the next frame.
            FollowedPosition = position;
            _tweenAnimation = TweenAnimation.TweenVector3(position, direction, distance, duration, easing)
                .ProfiledSubscribe(v => { FollowedPosition = v; }, "UITextPopup.AnchorAnimation()");
            OnLateUpdate();
        }

        public void StartOffsetAnimation(
            Vector3 position,
            Vector2 startOffset,
            Vector2 direction,
            float distance,
            float duration,
            TweenAnimation.Easing easing = null)
        {
            if(_tweenAnimation != null)
            {
                _tweenAnimation.Dispose();
                _tweenAnimation = null;
            }

            FollowedPosition = position;
            // The world position stays fixed while the screen offset moves from startOffset along
            // direction by distance.
            _tweenAnimation = TweenAnimation.TweenVector2(startOffset, direction, distance, duration, easing)
                .ProfiledSubscribe(v => { ScreenOffset = v; }, "UITextPopup.ScreenOffsetAnimation()");
            OnLateUpdate();
        }

        public void SetText(string text)
        {
            TextRef.text = text;
        }

        [Inject]
        public void Construct(CameraController cameraController)
        {
            _cameraController = cameraController;
        }

        protected override void OnLateUpdate()
        {
            base.OnLateUpdate();

            // For example, with MaxZoomPercent at 50, a camera zoom percent of 60 hides the
            // graphics and 50 shows them.
            if(_state.MaxZoomPercent < 0)
            {
                return;
            }

            UpdateRendering(_cameraController.CameraZoomPercent <= _state.MaxZoomPercent);
        }

        /// <summary>
        /// Starts false, so the first Init always enables all graphics.
        /// </summary>
        private bool _isRendering;
        private void UpdateRendering(bool isRendering)
        {
            if(_isRendering == isRendering)
            {
                return;
            }

            _isRendering = isRendering;

            // Toggles the enabled flag of every UI Graphic on this object and its children instead
            // of deactivating the object, so the popup's scripts keep running while hidden.
            var views = GetComponentsInChildren<UnityEngine.UI.Graphic>();

            for(var i = 0; i < views.Length; i++)
            {
                views[i].enabled = isRendering;
            }
        }

        #region UnityComponent

        /// <summary>
        /// These explicit IComponentSkin members forward to the component's own transform,
        /// gameObject and GetComponent.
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

        #endregion
    }
}
