using System;

namespace Apocalypse.NetClient.Network
{
    /// <summary>
    /// A failed exchange with the server: an error reply, a timeout or a broken link.
    /// </summary>
    public class CommException : Exception
    {
        public CommException(string message) : base(message)
        {
        }

        public CommException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
