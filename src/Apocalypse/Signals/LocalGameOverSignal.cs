/*
 * Zenject signal for a local game over, with a reason: either all players are dead or the core is
 * destructed.
 */
using Zenject;

namespace Apocalypse.Signals {
	public class LocalGameOverSignal: Signal<LocalGameOverSignal.Data> {
		public class Trigger: TriggerBase {
		}
		
		public enum Reason {
            AllPlayersDead,
            CoreIsDestructed
        }

        public struct Data {
            public Reason Reason;
        }
	}
}
