/*
 * Zenject signal reporting how many players matchmaking has found so far.
 */
namespace Apocalypse.GameMenu.Service
{
    public class MatchmakingProgressSignal : Zenject.Signal<MatchmakingProgressSignal.Data>
    {
        public class Data
        {
            public int PlayerCount { get; set; }
        }

        public class Trigger : TriggerBase { }
    }
}
