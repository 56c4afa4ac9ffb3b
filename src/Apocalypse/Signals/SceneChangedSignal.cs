/*
 * Zenject signal that carries both the previous scene and the new scene when the scene changes.
 */
using Zenject;
using Apocalypse.Bootstrap;

namespace Apocalypse.Signals
{
    public class SceneChangedSignal : Signal<SceneChangedSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public Scene PreviousScene;
            public Scene Scene;
        }
    }
}
