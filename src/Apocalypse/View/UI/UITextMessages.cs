/*
 * Shows player messages from PlayerMessageSignal in a Text. It subscribes when injected and
 * unsubscribes on destroy.
 */
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Apocalypse.View.UI
{
    public class UITextMessages : ProfiledMonoBehaviour
    {
        #pragma warning disable 649
        [SerializeField] private Text _text;
        #pragma warning restore 649
        
        private PlayerMessageSignal _playerMessageSignal;
        
        [Inject]
        private void Construct(PlayerMessageSignal playerMessageSignal)
        {
            _playerMessageSignal = playerMessageSignal;
            _playerMessageSignal.Event += OnPlayerMessageSignal;
        }

        protected  override void OnDestroy()
        {
            _playerMessageSignal.Event -= OnPlayerMessageSignal;
            base.OnDestroy();
        }
        
        private void OnPlayerMessageSignal(PlayerMessageSignal.Data data)
        {
            // Each message is prepended with a newline, so the newest appears at the top and older
            // lines stay below it.
            var text = data.Text + "\n";
            _text.text = text + _text.text;
        }
        
    }
}
