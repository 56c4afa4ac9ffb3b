/*
 * Zenject signal that uses a Guid to identify the player whose game is over.
 */
using System;
using Zenject;

namespace Apocalypse.Signals {
    public class PlayerGameOverSignal : Signal<PlayerGameOverSignal.Data> {
        public class Trigger: TriggerBase {
        }

        public struct Data {
            public Guid PlayerId;
        }
    }
}
