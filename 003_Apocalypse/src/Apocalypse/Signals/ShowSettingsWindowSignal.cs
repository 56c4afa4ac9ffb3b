using static GameMenu.UI.UISettingsWindow;
using Zenject;

namespace Apocalypse.Signals
{
    /// <summary>
    /// Data comes from the settings window type through the static import.
    /// </summary>
    public class ShowSettingsWindowSignal : Signal<Data>
    {
        public class Trigger : TriggerBase
        {
            /// <summary>
            /// Builds the payload from a single flag.
            /// </summary>
            public void Fire(bool doPauseGame)
            {
                Fire(new Data
                {
                    DoPauseGame = doPauseGame
                });
            }
        }
    }
}
