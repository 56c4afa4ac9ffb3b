using System;

namespace Apocalypse.NetClient.Network
{
    /// <summary>
    /// A message that arrived on a channel, already deserialized.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public CommChannel Channel { get; private set; }

        public ATransportObject Message { get; private set; }

        public MessageReceivedEventArgs(CommChannel channel, ATransportObject message)
        {
            Channel = channel;
            Message = message;
        }
    }
}
