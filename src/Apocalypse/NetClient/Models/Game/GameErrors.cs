using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Game
{
    /// <summary>
    /// Sent with a profile when this client version may no longer be played.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ClientNotSupportedError
    {
        [ProtoMember(1)]
        public string Error;

        [ProtoMember(2)]
        public string MinVersion;

        [ProtoMember(3)]
        public long PlayableIn;

        [ProtoMember(4)]
        public string Msg;

        [ProtoMember(5)]
        public string Url;
    }

    /// <summary>
    /// The error body of a failed web request.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class WwwError
    {
        [ProtoMember(1)]
        public string Msg;

        [ProtoMember(2)]
        public string Url;
    }
}
