/*
 * Zenject signal that carries the text and Url of a message that blocks the game.
 */
using Zenject;

namespace Apocalypse.Signals {
	public class ShowGameBlockingMessageSignal: Signal<ShowGameBlockingMessageSignal.Data> {
		public class Trigger: TriggerBase {
		}

		public struct Data {
			public string Text;
			public string Url;
		}
	}
}
