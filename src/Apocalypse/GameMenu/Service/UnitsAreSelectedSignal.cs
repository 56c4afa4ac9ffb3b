/*
 * Zenject signal carrying the ids of the selected units.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class UnitsAreSelectedSignal : Signal<UnitsAreSelectedSignal.Data>
    {
        public class Trigger : TriggerBase {}

        public class Data
        {
            public string[] Units;
        }
    }
}
