/*
 * Notification view that serves two data kinds. One is a battle invitation with accept and decline
 * buttons. The other is a message listing players who failed to start a battle, shown with both
 * buttons hidden. Customize picks the kind by runtime type. Accept fires
 * AcceptInvitationToBattleSignal, which WindowSequenceController handles by moving to character
 * selection for the invited mode.
 */
using Apocalypse.GameMenu.Service;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UIInviteNotification : UINotification
    {
        [SerializeField] private Button _acceptButton;
        [SerializeField] private Button _declineButton;
        [SerializeField] private Text _text;

        AcceptInvitationToBattleSignal.Trigger _acceptInvitationTrigger;

        [Inject]
        void Construct(AcceptInvitationToBattleSignal.Trigger acceptInvitationTrigger)
        {
            _acceptInvitationTrigger = acceptInvitationTrigger;
        }

        public void Customize(UINotificationData uiNotificationData)
        {
            // Failed-battle data is checked first. Any other data is cast to invite data, and the
            // cast throws InvalidCastException if it is neither kind.
            var failedBattleNotificationData = uiNotificationData as UIPlayersFailedBattleNotificationData;
            if (failedBattleNotificationData != null) {
                TempShowPlayersFailedStartBattle(failedBattleNotificationData);
                return;
            }
            // Resets the scale and zeroes both offsets so the rect fills its anchors.
            transform.localScale = Vector3.one;
            GetComponent<RectTransform>().offsetMin = Vector2.zero;
            GetComponent<RectTransform>().offsetMax = Vector2.zero;

            UIInviteToBattleNotificationData data = (UIInviteToBattleNotificationData)uiNotificationData;
            _text.text = string.Format("{0} invites you to join aliance in battle {1}:", data.WhoInvites, data.GameMode);

            // AddTo ties the click subscription to this component's lifetime.
            _acceptButton.SubscribeOnClick(() =>
            {
                _acceptInvitationTrigger.Fire(new AcceptInvitationToBattleSignal.Data
                {
                    GameMode = data.GameMode,
                    WhoInvites = data.WhoInvites
                });
            }).AddTo(this);

            _declineButton.SubscribeOnClick(() => { }).AddTo(this);
        }

        void TempShowPlayersFailedStartBattle(UIPlayersFailedBattleNotificationData uiNotificationData) {
            transform.localScale = Vector3.one;
            GetComponent<RectTransform>().offsetMin = Vector2.zero;
            GetComponent<RectTransform>().offsetMax = Vector2.zero;
            // Names are joined with commas. For example, {"A","B"} gives "Players failed to start
            // battle: A, B".
            _text.text = string.Format("Players failed to start battle: {0}", string.Join(", ", uiNotificationData.PlayerNames));
            _acceptButton.gameObject.SetActive(false);
            _declineButton.gameObject.SetActive(false);
        }
    }
}
