/*
 * Zenject signal sent when a battle ends.
 */
using System.Collections.Generic;
using Apocalypse.Commands.Game;
using Zenject;

namespace Apocalypse.Signals {
    public class BattleEndSignal : Signal<BattleEndSignal.Data> {
        public class Trigger : TriggerBase {
        }

        /// <summary>
        /// Each value names a different end condition: time ran out, one alliance remained, no
        /// alliance remained, or all containers were activated.
        /// </summary>
        public enum Reason {
            TimeExpired,
            SingleAlianceRemained,
            NoAnyAlianceRemained,
            AllContainersActivated
        }

        public struct Data {
            public Reason Reason;
            /// <summary>
            /// The list is passed by reference, so handlers see the sender's list.
            /// </summary>
            public List<CheckGameOverCommand.LiveAliance> LiveAliances;
        }
    }
}
