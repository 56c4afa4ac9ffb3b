/*
 * Declares a random source that returns a value between two bounds, with integer and float
 * overloads.
 */
namespace Apocalypse.Services.Common
{
    public interface IRandom
    {
        int Range(int from, int to);
        float Range(float from, float to);
    }
}
