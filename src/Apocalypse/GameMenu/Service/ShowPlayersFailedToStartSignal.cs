/*
 * Zenject signal listing the names of players who failed to start.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class ShowPlayersFailedToStartSignal : Signal<ShowPlayersFailedToStartSignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public string[] Players;
        }
    }
}
