/*
 * Lets callers switch the recording of double taps on or off.
 */
namespace Apocalypse.Services
{
    public interface IGestureProcessor
    {
        void EnableDoubleTapRecording(bool isToEnable);
    }
}
