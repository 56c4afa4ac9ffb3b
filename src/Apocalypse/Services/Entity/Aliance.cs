/*
 * Lists three alliance kinds: enemy human, friendly human and enemy robot.
 */
namespace Apocalypse.Services.Entity
{
    public enum Aliance
    {
        SimpleEnemyHuman,
        SimpleFriendlyHuman,
        SimpleEnemyRobot
    }
}
