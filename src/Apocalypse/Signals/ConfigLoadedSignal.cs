/*
 * Zenject signal announcing a loaded configuration, passed as an untyped object.
 */
using Zenject;

namespace Apocalypse.Signals
{
	public class ConfigLoadedSignal: Signal<ConfigLoadedSignal.Data>
	{
		public class Trigger: TriggerBase
		{
		}

		public struct Data
		{
			public object Config { get; set; }
		}
	}
}
