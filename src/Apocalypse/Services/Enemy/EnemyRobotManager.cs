/*
 * At container initialization, and only in debug core mode, asks the robot spawner to schedule
 * spawning from the start hour in settings; in any other mode it does nothing.
 */
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.View.Entity;
using Zenject;

namespace Apocalypse.Services.Enemy
{
    public class EnemyRobotManager : IInitializable
    {
        private readonly EnemyRobotSpawnSettings _enemyRobotSpawnSettings;
        private readonly IEnemyRobotSpawner _robotSpawner;

        [Inject]
        public EnemyRobotManager(IEnemyRobotSpawner robotSpawner, EnemyRobotSpawnSettings enemyRobotSpawnSettings)
        {
            _robotSpawner = robotSpawner;
            _enemyRobotSpawnSettings = enemyRobotSpawnSettings;
        }

        public void Initialize()
        {
            if (DebugData.IsDebugCoreMode) {
                _robotSpawner.ScheduleSpawnStartAt(_enemyRobotSpawnSettings.StartSpawnCalculationHour);
            }
        }

    }
}
