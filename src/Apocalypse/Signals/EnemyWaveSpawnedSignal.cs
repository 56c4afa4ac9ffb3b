/*
 * Zenject signal with two parameters: the spawned enemy wave and a world position.
 */
using Apocalypse.Model;
using Zenject;

namespace Apocalypse.Signals {
	public class EnemyWaveSpawnedSignal: Signal<EnemyWave, WorldPosition> {
		public class Trigger: TriggerBase {
		}
	}
}
