/*
 * Zenject signal to select the next unit, optionally recentering on it.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class SelectNextUnitSignal : Signal<SelectNextUnitSignal.Data>
    {
        public class Trigger : TriggerBase {}

        public class Data
        {
            public bool RecenterOnUnit;
        }
    }
}
