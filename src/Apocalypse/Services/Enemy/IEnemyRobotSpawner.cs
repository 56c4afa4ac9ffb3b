/*
 * Spawns a wave of enemy robots from a float power value, and schedules by hour when spawn
 * calculation starts.
 */
namespace Apocalypse.Services.Enemy
{
    public interface IEnemyRobotSpawner
    {
        void SpawnWave(float power);
        void ScheduleSpawnStartAt(int startSpawnCalculationHour);
    }
}
