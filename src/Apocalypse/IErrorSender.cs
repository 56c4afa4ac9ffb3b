/*
 * Declares a sink that reports an error given as a string.
 */
namespace Apocalypse
{
    public interface IErrorSender
    {
        void SendError(string error);
    }
}
