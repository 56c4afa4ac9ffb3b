/*
 * Zenject signal whose payload is the chosen LegacyGameMode.
 */
namespace Apocalypse.GameMenu.Service
{
    using Apocalypse.GameMenu.UI;
    using Zenject;

    public class SelectGameModeSignal : Signal<LegacyGameMode>
    {
        public class Trigger : TriggerBase { }
    }
}
