/*
 * Zenject signal that carries a single bool flag about observing the scene.
 */
using Zenject;
namespace Apocalypse.Signals
{
    public class ObserveSceneSignal : Signal<bool>
    {
        public class Trigger : TriggerBase { }
    }
}
