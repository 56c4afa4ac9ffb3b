using Zenject;

namespace Apocalypse.Signals
{
    using Data = global::GameMenu.UI.UISettingsWindow.Data;
    /// <summary>
    /// Data is the settings window's Data type, named through the alias above.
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
