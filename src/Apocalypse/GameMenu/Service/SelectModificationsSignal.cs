/*
 * Zenject signal for selecting modifications; it carries a core flag, one unit's config and the
 * list of unit ids.
 */
using Apocalypse.NetClient.Models.Config;
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class SelectModificationsSignal : Signal<SelectModificationsSignal.Data>
    {
        public class Trigger : TriggerBase {}

        public class Data
        {
            public bool Core;
            public HumanUnitConfig Unit;
            public string[] Units;
        }
    }
}
