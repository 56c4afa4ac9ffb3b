/*
 * Shows a power-up spot. It follows the model's position and hides the whole object when the local
 * player cannot see it. A floating text label appears only while the spot is both visible and
 * activatable. UpdateVisibility and UpdateState each check the other condition through the cached
 * visibility flag and the model's CanBeActivated. Init binds a model and activates the object,
 * Free unbinds and deactivates it for reuse, and Dispose destroys it.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    [RequireComponent(typeof(BoxCollider))]
    public class PowerupPlaceView : ProfiledMonoBehaviour, ISkinResource<PowerupPlace>, IComponentSkin
    {
        /// <summary>
        /// The current popup, or null when no label is shown, so ShowLabel creates at most one.
        /// </summary>
        private UITextPopup _label;
        /// <summary>
        /// Injected optionally; without it, labels are never shown.
        /// </summary>
        private TextPopupManager _textPopupManager;

        [SerializeField]
        protected Color LabelColor;
        [SerializeField]
        protected string LabelText;
        [SerializeField]
        protected GameObject NotActivatedIcon;

        [SerializeField]
        private DynamicLight _light;

        /// <summary>
        /// The last visibility value, read by UpdateState when deciding on the label.
        /// </summary>
        private bool _isVisibleForPlayer;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public PowerupPlace State { get; private set; }

        public string ResourceId { get; private set; }

        /// <summary>
        /// Never assigned in this class, so it stays 0.
        /// </summary>
        public int PreloadAmount { get; private set; }

        public void Init(string resourceId, PowerupPlace model)
        {
            // Shown until the CanBeActivated subscription delivers its value.
            NotActivatedIcon.SetActive(true);
            
            ResourceId = resourceId;
            State = model;
            gameObject.SetActive(true);

            model.CanBeActivated.ObserveOnUpdate().ProfiledSubscribe(UpdateState, "PowerupPlaceView.model.CanBeActivated").AddTo(_disposables);
            State.IsVisibleForLocalPlayer.ObserveOnUpdate().ProfiledSubscribe(UpdateVisibility, "PowerupPlaceView.State.IsVisibleForLocalPlayer")
                .AddTo(_disposables);
            // Hides the object and the label right away, before the deferred visibility
            // subscription reports.
            UpdateVisibility(false);

            // In play mode, position updates go through ObserveOnUpdate; outside play mode, the
            // subscription sets the position directly.
            if (Application.isPlaying)
            {
                model.Position.ObserveOnUpdate()
                     .ProfiledSubscribe(newPosition => transform.position = newPosition.ToVector3(), "PowerupPlaceView.model.Position")
                     .AddTo(_disposables);
            }
            else
            {
                model.Position.ProfiledSubscribe(newPosition => transform.position = newPosition.ToVector3(), "PowerupPlaceView.model.Position")
                     .AddTo(_disposables);
            }
        }

        public void Free()
        {
            State = null;
            // Hides any popup before the model is dropped.
            if (_label != null)
            {
                HideLabel();
            }
            _disposables.Clear();
            gameObject.SetActive(false);
        }

        [Inject]
        public void Construct([InjectOptional] TextPopupManager textPopupManager)
        {
            _textPopupManager = textPopupManager;
        }

        public void Dispose()
        {
            State = null;
            _disposables.Clear();
            Destroy(gameObject);
        }

        private void UpdateVisibility(bool isVisible)
        {
            _isVisibleForPlayer = isVisible;
            // Example: a spot that is visible but not activatable hides the label while the object
            // stays active.
            if (isVisible && State.CanBeActivated.Value)
            {
                ShowLabel();
            }
            else
            {
                HideLabel();
            }
            // Deactivating the object also hides the icon and the light.
            gameObject.SetActive(isVisible);
        }

        public void TempShowWithLight(bool isObserveScene, float lightRadius)
        {
            State.HasManualVisibility = isObserveScene;
            State.IsVisibleForLocalPlayer.Value = isObserveScene;
            _light.EnableRendering(isObserveScene);
            _light.LightRadius = lightRadius;
        }

        private void UpdateState(bool canActivate)
        {
            NotActivatedIcon.SetActive(canActivate);
            // The label needs both flags: canActivate from the argument and visibility from the
            // cached field.
            if (canActivate && _isVisibleForPlayer)
            {
                ShowLabel();
            }
            else
            {
                HideLabel();
            }
        }

        private void ShowLabel()
        {
            // Prevents duplicate popups, and does nothing when no manager was injected.
            if (_label != null || _textPopupManager == null)
            {
                return;
            }

            _label = _textPopupManager.CreatePopup(
                new UITextPopup.Params
                {
                    Color = LabelColor,
                    Text = LabelText,
                    Timeout = 0f,
                    MaxZoomPercent = 1f
                }, "PowerupTextPopup");
            // Anchored 0.3 units above the spot, with a (0, 60) offset passed to the popup.
            _label.FollowPosition(transform.position + new Vector3(0f, 0.3f, 0f), new Vector2(0, 60));
        }

        private void HideLabel()
        {
            if (_label != null)
            {
                _label.Hide();
            }

            // The reference is dropped so the next ShowLabel creates a fresh popup.
            _label = null;
        }

        /// <summary>
        /// The explicit IComponentSkin members forward to the inherited Unity members.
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
    }
}
