/*
 * Lets the player pick which server to connect to before authorization begins. Awake highlights
 * the server already stored in settings and shows the three buttons. A click highlights that
 * choice, locks all buttons and passes the server to MenuLoader. Once MenuLoader reports that
 * authorization has started, OnUpdate locks the buttons and disables the component.
 */
using System;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.Bootstrap.Loading
{
    public class ChooseServerPanel : ProfiledMonoBehaviour
    {
        public MenuLoader MenuLoader;
        public Button Apoc1Button;
        public Button Apoc2Button;
        public Button LocalServerButton;
        public Color SelectedButtonColor;
        
        private Color _normalButtonColor;
        private Button[] _allButtons;

        private void Awake()
        {
            // If authorization is already under way, nothing is set up: the buttons keep their
            // scene state and OnUpdate is never hooked in.
            if (MenuLoader.IsAuthorizationStarted) return;

            _allButtons = new[] {Apoc1Button, Apoc2Button, LocalServerButton};
            // The normal colour is taken from the first button, so all three are expected to share
            // it.
            _normalButtonColor = Apoc1Button.image.color;
            var serverFromSettings = MenuLoader.GetServerFromSettings();
            SelectedButton(GetSelectedServerButton(serverFromSettings));

            foreach (var button in _allButtons)
            {
                button.gameObject.SetActive(true);
            }
            // Assigns OnUpdate to the inherited Update member so it runs in that slot.
            Update = OnUpdate;
        }

        private void OnUpdate()
        {
            if (!MenuLoader.IsAuthorizationStarted) return;

            DisableButtons();
            enabled = false;
        }

        /// <summary>
        /// Locking every button right after a pick means only the first click reaches SelectServer.
        /// </summary>
        public void OnClickApoc1()
        {
            SelectedButton(Apoc1Button);
            DisableButtons();
            MenuLoader.SelectServer(CommSettings.Server.Apoc1);
        }
        
        public void OnClickApoc2()
        {
            SelectedButton(Apoc2Button);
            DisableButtons();
            MenuLoader.SelectServer(CommSettings.Server.Apoc2);
        }
        
        public void OnClickLocalServer()
        {
            SelectedButton(LocalServerButton);
            DisableButtons();
            MenuLoader.SelectServer(CommSettings.Server.TalnovikBuildAndLocalhost);
        }

        private Button GetSelectedServerButton(CommSettings.Server targetServer)
        {
            switch (targetServer)
            {
                 case CommSettings.Server.TalnovikBuildAndLocalhost: return LocalServerButton;
                 case CommSettings.Server.Apoc1: return Apoc1Button;
                 case CommSettings.Server.Apoc2: return Apoc2Button;
                 // Any server value other than these three throws, so a stored setting with no
                 // matching button stops Awake.
                 default: throw new ArgumentOutOfRangeException(nameof(targetServer), targetServer, null);
            }
        }

        private void SelectedButton(Button button)
        {
            foreach (var foreachButton in _allButtons)
            {
                foreachButton.image.color = _normalButtonColor;
            }
            button.image.color = SelectedButtonColor;
        }
        
        private void DisableButtons()
        {
            foreach (var button in _allButtons)
            {
                button.interactable = false;
            }            
        }
    }
}
