/*
 * Seeds a random generator with ApplySeed and reads back its current state as an integer.
 */
namespace Apocalypse.Services.Common
{
    public interface IRandomSynchronizer
    {
        void ApplySeed(int seed);
        int GetState();
    }
}
