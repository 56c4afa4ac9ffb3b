/*
 * Zenject signal that carries the EventGroup of a newly created event.
 */
using Apocalypse.Services.Events;
using Zenject;

namespace Apocalypse.Signals {
	public class EventCreatedSignal: Signal<EventGroup> {
		public class Trigger: TriggerBase {
		}
	}
}
