/*
 * Drives a two-layer fill bar. The primary image chases a target fill fraction every frame. The
 * optional secondary image follows the same target, but after a drop it waits SyncTimeout seconds
 * before moving, so its fill trails the primary's. UpdateValue sets the target or snaps both bars,
 * OnUpdate eases the two fills toward it, and BindTo feeds UpdateValue from a reactive value
 * divided by a maximum. The skin, dot-divider and color helpers restyle the same images; Awake
 * must run before SetSkin because it caches the root RectTransform and Image.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI.Tween;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


namespace Apocalypse.View.UI
{
    public class UIDoubleSlider : ProfiledMonoBehaviour
    {
        /// <summary>
        /// Sprite set applied by SetSkin; the Bg sprite also decides the slider's size.
        /// </summary>
        [Serializable]
        public struct Skin
        {
            public Sprite Bg;
            public Sprite Primary;
            public Sprite Secondary;
            public Sprite Dots;
        }


        [SerializeField]
        public Image PrimaryBar;

        [SerializeField]
        public float ChangeSpeed = 3.0f;

        [SerializeField]
        public Image SecondaryBar;

        [SerializeField]
        public float SyncTimeout = 0.5f;

        [SerializeField]
        public Image DotsBar;


        /// <summary>
        /// Divider clones made by SetCellAmount and destroyed and rebuilt on each call; the DotsBar
        /// template itself is not in this list.
        /// </summary>
        readonly List<GameObject> _dots = new List<GameObject>();
        /// <summary>
        /// Running color tweens, cleared before each ChangeColor so a new transition replaces the
        /// old one.
        /// </summary>
        readonly CompositeDisposable _colorAnimations = new CompositeDisposable();

        private IDisposable _updateStream;

        /// <summary>
        /// Time.time before which the secondary bar must not move; -1 means no wait.
        /// </summary>
        private float _syncDelay;
        /// <summary>
        /// _targetValue is where both bars head, _currentValue is the primary fill and _syncValue
        /// is the secondary fill, all as fill fractions.
        /// </summary>
        private float _targetValue;
        private float _currentValue;
        private float _syncValue;

        private RectTransform _rectTransform;
        private Image _bgImage;

        protected void Awake()
        {
            // Start full, so the first animated decrease is measured from a full bar.
            _targetValue = 1.0f;
            _currentValue = 1.0f;
            _syncValue = 1.0f;

            _rectTransform = GetComponent<RectTransform>();
            _bgImage = GetComponent<Image>();
            Update = OnUpdate;
        }

        /// <summary>
        /// When animating, only the target changes, and the delay is armed just for decreases; a
        /// rise lets the secondary bar move as soon as any earlier delay has passed. Without
        /// animation both fills jump to the value and any pending delay is dropped.
        /// </summary>
        public void UpdateValue(float value, bool withAnimation = true)
        {
            if (withAnimation)
            {
                _targetValue = value;
                if (value < _currentValue)
                {
                    _syncDelay = Time.time + SyncTimeout;
                }
            }
            else
            {
                _targetValue = value;
                _syncValue = value;
                _currentValue = value;
                _syncDelay = -1.0f;
                SetPrimaryBarValue(value);
                SetSecondaryBarValue(value);
            }
        }

        private void OnUpdate()
        {
            if (Mathf.Abs(_targetValue - _currentValue) > 0.0f)
            {
                // Each frame closes a fraction of the gap. With ChangeSpeed 3 and a 0.016 s
                // smoothed frame, t is 0.048, so the bar covers 4.8% of the remaining distance. A
                // ChangeSpeed of zero or less uses t = 1 and snaps.
                _currentValue = Mathf.Lerp(
                    _currentValue,
                    _targetValue,
                    ChangeSpeed > 0
                        ? Mathf.Clamp01(Time.smoothDeltaTime * ChangeSpeed)
                        : 1);

                SetPrimaryBarValue(_currentValue);
            }

            // Without a secondary image nothing is synced; otherwise it moves only while its value
            // differs from the target.
            var canChangeSyncValue = SecondaryBar != null ? Mathf.Abs(_targetValue - _syncValue) > 0.0f : false;

            if (canChangeSyncValue && Time.time >= _syncDelay)
            {
                _syncValue = Mathf.Lerp(
                    _syncValue,
                    _targetValue,
                    ChangeSpeed > 0
                        ? Mathf.Clamp01(Time.smoothDeltaTime * ChangeSpeed)
                        : 1);

                SetSecondaryBarValue(_syncValue);
            }
        }

        private void SetPrimaryBarValue(float value)
        {
            PrimaryBar.fillAmount = value;
        }

        private void SetSecondaryBarValue(float value)
        {
            if (SecondaryBar == null)
            {
                return;
            }
            SecondaryBar.fillAmount = value;
        }
        /// <summary>
        /// Replaces any earlier binding and listens for changes with animation. It then snaps both
        /// bars to the current ratio, so a fresh bind does not animate from the previous state.
        /// Example: 25 of max 100 sets both fills to 0.25.
        /// </summary>
        public void BindTo(ReactiveProperty<Fixed4X4> value, Fixed4X4 max)
        {
            if (_updateStream != null)
            {
                _updateStream.Dispose();
            }

            _updateStream = value
                .ObserveOnUpdate()
                .ProfiledSubscribe(update => UpdateValue(Fixed4X4.ToFloat(update / max), true), "UIDoubleSlider.BindTo");
            UpdateValue(Fixed4X4.ToFloat(value.Value / max), false);
        }

        /// <summary>
        /// Float counterpart of the other BindTo, with the same dispose, subscribe and snap order.
        /// </summary>
        internal void BindTo(ReactiveProperty<float> value, float max)
        {
            if (_updateStream != null)
            {
                _updateStream.Dispose();
            }

            _updateStream = value
                .ObserveOnUpdate()
                .ProfiledSubscribe(update => UpdateValue(update / max, true), "UIDoubleSlider.BindTo");
            UpdateValue(value.Value / max, false);
        }


        /// <summary>
        /// Stops the bound stream and any running color tweens when the object is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_updateStream != null)
            {
                _updateStream.Dispose();
                _updateStream = null;
            }

            _colorAnimations.Dispose();
        }

        public void SetFillSprite(Sprite sprite)
        {
            PrimaryBar.sprite = sprite;
        }

        /// <summary>
        /// Resizes the root rect to the background sprite's size before swapping sprites. Bg and
        /// Primary are used unchecked; Secondary and Dots are applied only when their images exist.
        /// </summary>
        public void SetSkin(Skin skin)
        {
            Vector2 bgSize = skin.Bg.rect.size;
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bgSize.x);
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, bgSize.y);

            _bgImage.sprite = skin.Bg;
            PrimaryBar.sprite = skin.Primary;
            if (SecondaryBar != null)
            {
                SecondaryBar.sprite = skin.Secondary;
            }
            if (DotsBar != null)
            {
                DotsBar.sprite = skin.Dots;
            }
        }

        /// <summary>
        /// Places amount-1 dividers evenly across the primary sprite's width. Example: width 100
        /// and amount 4 gives div 25; the template moves to 25 and clones go to 50 and 75, while
        /// 100 fails the pos &lt; 99 test. Returns early when there is no dot image or dot sprite.
        /// </summary>
        public void SetCellAmount(int amount)
        {
            if (DotsBar == null || DotsBar.sprite == null)
            {
                return;
            }

            // Native size comes first, so the template and every clone made from it get the dot
            // sprite's size.
            DotsBar.SetNativeSize();
            _dots.ForEach(Destroy);
            _dots.Clear();

            var template = DotsBar.gameObject;
            var pb = PrimaryBar.sprite.rect.width;
            var div = pb / amount;
            var startPos = div;
            var barEndPos = pb - 1;
            DotsBar.rectTransform.anchoredPosition = new Vector2(startPos, 0);
            for (var pos = startPos + div; pos < barEndPos; pos += div)
            {
                var spawnedDot = Instantiate(template);
                // worldPositionStays false keeps the clone's local layout, so the anchored
                // position set next is in the same space as the template's.
                spawnedDot.transform.SetParent(DotsBar.transform.parent, worldPositionStays: false);
                spawnedDot.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, 0);
                _dots.Add(spawnedDot);
            }
        }

        /// <summary>
        /// A duration of zero or less applies the colors at once; otherwise each bar tweens to its
        /// color. Either path first clears earlier tweens.
        /// </summary>
        public void ChangeColor(Color primary, Color secondary, float transitionDuration = 0.0f)
        {
            _colorAnimations.Clear();
            if (transitionDuration <= 0.0f)
            {
                PrimaryBar.color = primary;
                if (SecondaryBar != null)
                {
                    SecondaryBar.color = secondary;
                }
            }
            else
            {
                PrimaryBar.TweenColor(primary, transitionDuration).AddTo(_colorAnimations);
                if (SecondaryBar != null)
                {
                    SecondaryBar.TweenColor(secondary, transitionDuration).AddTo(_colorAnimations);
                }
            }

        }
    }
}
