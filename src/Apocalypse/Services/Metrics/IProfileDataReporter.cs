/*
 * Flushes profile data, given a scene name as a string.
 */
namespace Apocalypse.Services.Metrics
{
    public interface IProfileDataReporter
    {
        void FlushData(string sceneName);
    }
}
