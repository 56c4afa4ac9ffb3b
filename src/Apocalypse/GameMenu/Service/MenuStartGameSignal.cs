using Zenject;

namespace Apocalypse.GameMenu.Service
{
    /// <summary>
    /// Its payload is the whole GameSessionSetup, which GameStarter handles.
    /// </summary>
    public class MenuStartGameSignal : Signal<GameSessionSetup>
    {
        public class Trigger : TriggerBase { }
    }
}
