/*
 * Drives the loading scene from remote configuration to the lobby. OnUpdate waits for the config
 * loader to finish, starts authentication once, and shows a nickname form if the auth service asks
 * for a new registration. It loads the lobby scene once the user is authenticated. A
 * blocking-message signal halts that flow for the rest of this object's life, showing a text and
 * an optional link button. ChooseServerPanel reads the authorization state and writes the chosen
 * server through this class.
 */
using Apocalypse.Bootstrap.Core;
using Apocalypse.GameMenu;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

namespace Apocalypse.Bootstrap.Loading
{
    public class MenuLoader : ProfiledMonoBehaviour
    {
        [SerializeField]
        private InputField _enterNickname;
        [SerializeField]
        private Button _confirmNickname;
        [SerializeField]
        private Text _nickNameLabel;
        [SerializeField]
        private Transform _errorMessage;

        private RemoteConfigLoader _configLoader;
        private AuthService _authService;
        private ISceneLoader _sceneLoader;
        private bool _isAuthenticateRequested;
        private CommSettings _commSettings;
        private bool _isNewUiRegistrationRequested;
        private ShowGameBlockingMessageSignal _showGameBlockingMessageSignal;
        private bool _isGameBlocked;
        private IBusinessEventReporter _businessEventReporter;
        /// <summary>
        /// Reads through the injected config loader, so it only works after Construct has run.
        /// </summary>
        public bool IsAuthorizationStarted => _configLoader.IsStartedAuthorization;

        [Inject]
        public void Construct(RemoteConfigLoader configLoader, AuthService authService, ISceneLoader sceneLoader,
            CommSettings commSettings, ShowGameBlockingMessageSignal showGameBlockingMessageSignal,
            IBusinessEventReporter businessEventReporter)
        {
            _configLoader = configLoader;
            _authService = authService;
            _sceneLoader = sceneLoader;
            _commSettings = commSettings;
            _showGameBlockingMessageSignal = showGameBlockingMessageSignal;
            _businessEventReporter = businessEventReporter;

            // Subscribed here and removed in OnDestroy, so the signal stops calling into this
            // object once it is destroyed.
            _showGameBlockingMessageSignal.Event += OnShowGameBlockingMessage;

            Update = OnUpdate;
        }

        protected override void OnDestroy()
        {
            _showGameBlockingMessageSignal.Event -= OnShowGameBlockingMessage;
            base.OnDestroy();
        }

        public void SelectServer(CommSettings.Server server)
        {
            _commSettings.TargetServer = server;
            // The target server is stored before the config loader is notified, so CommSettings
            // already holds the new value when the loader is told.
            _configLoader.NotifyServerSelected();
        }

        public CommSettings.Server GetServerFromSettings()
        {
            return _commSettings.TargetServer;
        }

        private void OnUpdate()
        {
            // The flag makes authentication start only once, and the config loader is switched off
            // at the same moment. This step comes before the block check, so authentication still
            // starts while a blocking message is showing.
            if (!_isAuthenticateRequested && _configLoader.IsComplete)
            {
                _configLoader.enabled = false;
                _authService.Authenticate();
                _isAuthenticateRequested = true;
            }

            // Nothing here resets _isGameBlocked, so after a blocking message neither the nickname
            // form nor the lobby load can happen.
            if (_isGameBlocked)
            {
                return;
            }

            if (_authService.IsNewRegistrationRequested && !_isNewUiRegistrationRequested)
            {
                AskNewUsername();
                _isNewUiRegistrationRequested = true;
            }

            if (_authService.IsAuthenticated)
            {
                // The user id is reported just before LoadMenu destroys this loader.
                _businessEventReporter.ReportUserId();
                LoadMenu();
            }
        }

        private void OnShowGameBlockingMessage(ShowGameBlockingMessageSignal.Data data)
        {
            _isGameBlocked = true;
            // The true argument includes inactive children, since the message panel may still be
            // hidden when it is filled.
            var errorMessageText = _errorMessage.GetComponentInChildren<Text>(true);
            errorMessageText.text = data.Text;
            var errorMessageButton = _errorMessage.GetComponentInChildren<Button>(true);
            if (data.Url != null)
            {
                errorMessageButton.gameObject.SetActive(true);
                // AddTo(this) ties the click subscription to this component's lifetime and
                // disposes it when the loader is destroyed.
                errorMessageButton.OnClickAsObservable()
                    .Subscribe(x => { UnityEngine.Application.OpenURL(data.Url); }).AddTo(this);
            } 
            else{
                errorMessageButton.gameObject.SetActive(false);
            }
            _errorMessage.gameObject.SetActive(true);
        }

        private void AskNewUsername()
        {
            _enterNickname.text = GenerateUserName();
            _enterNickname.gameObject.SetActive(true);
            _confirmNickname.gameObject.SetActive(true);
            _nickNameLabel.gameObject.SetActive(true);
        }

        public void ConfirmUsername()
        {
            var username = _enterNickname.text;
            // A null or empty name is ignored. Otherwise the input and button are locked so the
            // name is submitted only once.
            if (string.IsNullOrEmpty(username))
            {
                return;
            }

            _enterNickname.interactable = false;
            _confirmNickname.interactable = false;
            _authService.RegisterNewUsername(username);
        }

        private void LoadMenu()
        {
            Destroy(gameObject);
            _sceneLoader.Load(Scene.GameLobby);
        }

        private string GenerateUserName()
        {
            // Random.Range with int bounds excludes the upper bound, so the suffix runs from 1 to
            // 9999; for example, Ken and 42 give Ken42.
            return $"{GetRandom(_names)}{UnityEngine.Random.Range(1, 10000)}";
        }

        private string GetRandom(string[] names)
        {
            // The int range 0 to Length-1 is always a valid index into the 28-name list.
            return names[UnityEngine.Random.Range(0, names.Length)];
        }

        private static readonly string[] _names = new[]
        {
            "Karl",
            "Alex",
            "Dave",
            "Dan",
            "Duke",
            "Harry",
            "Ken",
            "John",
            "Martin",
            "Jack",
            "Rick",
            "Tom",
            "Roy",
            "Sid",
            "Becker",
            "Austin",
            "Brooks",
            "Carter",
            "Cook",
            "Dean",
            "Fisher",
            "Ford",
            "Foster",
            "Miller",
            "Neal",
            "Roger",
            "Taylor",
            "Ward"
        };
    }
}
