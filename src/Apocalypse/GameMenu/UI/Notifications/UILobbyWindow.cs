/*
 * Lobby window that, once shown, builds one squad slot per allowed invite, shows the team name,
 * and wires the start and cancel buttons to matchmaking signals. Construct stores the signal
 * triggers and session data from Zenject and subscribes to alliance updates, which write player
 * names into the squad slots. OnDestroy removes that subscription. Pressing start locks the back,
 * start and friend buttons, reveals cancel, animates the start label and fires the start signal.
 * Cancel fires its own signal and goes back.
 */
using System;
using System.Linq;
using Apocalypse.Services;
using Apocalypse.Utils;
using GameMenu.UI;
using Apocalypse.GameMenu.Service;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.GameMenu.UI.Notifications
{
    public class UILobbyWindow : UIWindowView<UILobbyWindowData>
    {
        [SerializeField] private Button _startButton;
        [SerializeField] private Button _cancelButton;
        /// <summary>
        /// Containers for cloned entries; _friendEntry and _squadEntry are templates that are
        /// cloned once per entry and then destroyed.
        /// </summary>
        [SerializeField] private GameObject _friendList;
        [SerializeField] private GameObject _friendEntry;
        [SerializeField] private GameObject _squadList;
        [SerializeField] private GameObject _squadEntry;
        [SerializeField] private Text _playerTeamName;

        private ClickedStartGameInLobbySignal.Trigger _clickedStartGameInLobbyTrigger;
        private SendInvitationFromLobbySignal.Trigger _sendInvitationFromInLobbyTrigger;
        private UICancelMatchmakingSignal.Trigger _clickedCancelMatchmakeSignalTrigger;
        private UpdateFriendAlianceInLobbySignal _updateFriendAlianceInLobbySignal;
        private LegacyGameMode _legacyGameMode;
        
        private GameSessionData _gameSessionData;

        [Inject]
        private void Construct(ClickedStartGameInLobbySignal.Trigger clickedStartGameInLobbyTrigger,
            SendInvitationFromLobbySignal.Trigger sendInvitationFromInLobbyTrigger, 
            UICancelMatchmakingSignal.Trigger clickedCancelMatchmakeSignalTrigger,
            UpdateFriendAlianceInLobbySignal updateFriendAlianceInLobbySignal,
            GameSessionData gameSessionData)
        {
            _clickedStartGameInLobbyTrigger = clickedStartGameInLobbyTrigger;
            _sendInvitationFromInLobbyTrigger = sendInvitationFromInLobbyTrigger;
            _updateFriendAlianceInLobbySignal = updateFriendAlianceInLobbySignal;
            _clickedCancelMatchmakeSignalTrigger = clickedCancelMatchmakeSignalTrigger;
            _gameSessionData = gameSessionData;
            
            // Subscribing at injection means alliance updates are handled from construction on,
            // even before Show is called.
            updateFriendAlianceInLobbySignal.Event += UpdateFriendAlianceInLobby;
        }

        protected override void OnDestroy()
        {
            // Removing the handler stops the signal from calling back into a destroyed view.
            _updateFriendAlianceInLobbySignal.Event -= UpdateFriendAlianceInLobby;
            base.OnDestroy();
        }
        
        public override void Show(UILobbyWindowData data)
        {
            _legacyGameMode = data.LegacyGameMode;

            // AddTo ties both click subscriptions to this view's lifetime.
            _startButton.SubscribeOnClick(OnStartClick).AddTo(this);
            _cancelButton.SubscribeOnClick(OnCancelClick).AddTo(this);
            // Cancel stays hidden until OnStartClick reveals it when matchmaking begins.
            _cancelButton.gameObject.SetActive(false);
            
            FillAlianceList();

            _playerTeamName.text = "Your team:" + Environment.NewLine + data.PlayerTeamName;
        }

        private void FillFriendList(Guid[] friendList)
        {
            for (var i = 0; i < friendList.Length; i++)
            {
                // Because friend is declared inside the loop, each click lambda captures its own
                // id instead of a shared variable.
                var friend = friendList[i];
                var entry = Instantiate(_friendEntry);
                entry.transform.SetParent(_friendList.transform, false);
                GetText(entry).text = string.Format("Invite {0}", friend);
                GetButton(entry).SubscribeOnClick(() =>  SendInvitation(friend)).AddTo(this);
            }

            // Removes the template once every friend has its own clone.
            Destroy(_friendEntry.gameObject);
        }

        private void FillAlianceList()
        {
            // PlayerCanInviteFriends is the slot count; zero creates no slots but still destroys
            // the template.
            var squadSize = _legacyGameMode.PlayerCanInviteFriends;
            for (var i = 0; i < squadSize; i++)
            {
                var entry = Instantiate(_squadEntry);
                entry.transform.SetParent(_squadList.transform, false);
                if (squadSize > 1)
                {
                    var squadElement = entry.GetComponent<LayoutElement>();
                    // Each clone starts from the template's sizes. For example, width 200, height
                    // 100 and three slots give widthDif 50, so each slot grows by 100 to 300.
                    var widthDif = (squadElement.preferredWidth - squadElement.preferredHeight)/2;
                    squadElement.preferredWidth += widthDif*(squadSize-1);
                }
            }
            Destroy(_squadEntry.gameObject);
        }

        private void UpdateFriendAlianceInLobby(UpdateFriendAlianceInLobbySignal.Data data)
        {
            // Alliance member i is written into squad slot i, with the name looked up by that
            // member's PlayerId.
            for (var i = 0; i < data.FriendsInAliance.Count; i++)
            {
                var id = data.FriendsInAliance[i].PlayerId;
                GetSquadText(i).text = _gameSessionData.GetPlayerInfo(id).Name;
            }
        }
        
        private Text GetSquadText(int index)
        {
            // The first Image found is skipped, so slot i is the (i+1)th Image in hierarchy order;
            // this throws if there are too few Images.
            var squadElement = _squadList.transform.GetComponentsInChildren<Image>().ElementAt(index+1);
            return GetText(squadElement.gameObject);
        }
        
        private void SendInvitation(Guid friendId)
        {
            // Going back is blocked once an invitation has been sent.
            _goBackButton.interactable = false;
            var data = new SendInvitationFromLobbySignal.Data()
            {
                GameMode = _legacyGameMode.Name,
                FriendId = friendId,
            };
            _sendInvitationFromInLobbyTrigger.Fire(data);
        }

        private Text GetText(GameObject entry)
        {
            return entry.GetComponentInChildren<Text>();
        }

        private Button GetButton(GameObject entry)
        {
            return entry.GetComponentInChildren<Button>();
        }

        private void OnStartClick()
        {
            _cancelButton.gameObject.SetActive(true);
            _startButton.interactable = false;
            _goBackButton.interactable = false;
            foreach (var button in _friendList.GetComponentsInChildren<Button>())
            {
                button.interactable = false;
            }

            // The counter is shared with the lambda and increments before each check. It yields 1
            // "..", 2 "...", 3 ".", and then repeats, with a new label every half second.
            var counter = 0;
            Observable.EveryUpdate().Sample(TimeSpan.FromSeconds(0.5)).ProfiledSubscribe(_ =>
                {
                    _startButton.GetComponentInChildren<Text>().text = "Searching for opponent" +
                                                                       (++counter % 3 == 0
                                                                           ? "."
                                                                           : counter % 3 == 1 ? ".." : "...");
                }, "UILobbyWindow.OnStartClick").AddTo(this);

            // Fired after the buttons are locked, so no second start or back click can happen
            // during the search.
            _clickedStartGameInLobbyTrigger.Fire();
        }

        private void OnCancelClick()
        {
            _clickedCancelMatchmakeSignalTrigger.Fire();
            GoBack();
        }

        /// <summary>
        /// The explicit interface method lets code that knows only IFactory&lt;UIWindowView&gt;
        /// create this window.
        /// </summary>
        public class Factory : Factory<UILobbyWindow>, IFactory<UIWindowView>
        {
            UIWindowView IFactory<UIWindowView>.Create()
            {
                return Create();
            }
        }
    }
}
