/*
 * Zenject signal asking to upgrade an entity, identified by its id and owner.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class UpgradeEntitySignal : Signal<UpgradeEntitySignal.Data>
    {
        public class Trigger : TriggerBase { }

        public class Data
        {
            public string EntityId;
            public string OwnerId;
        }
    }
}
