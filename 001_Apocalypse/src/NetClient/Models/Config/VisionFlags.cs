using System;

namespace Apocalypse.NetClient.Models.Config
{
    /// <summary>
    /// Bit flags, so Default and Bullet can be combined.
    /// </summary>
    [Serializable]
    [ProtoBuf.ProtoContract]
    [Flags]
    public enum VisionFlags
    {
        Default=1,
        Bullet=2
    }
}
