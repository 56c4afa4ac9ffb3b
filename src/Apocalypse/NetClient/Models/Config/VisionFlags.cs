/*
 * Flag enum of three vision bits, plus named combinations and aliases that reuse those bits.
 */
using System;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoBuf.ProtoContract]
    [Flags]
    public enum VisionFlags
    {
        Default=1,
        Bullet=2,
        /// <summary>
        /// ViewBlocker is Default|Bullet, 3; Full and Me are all three bits, 7.
        /// </summary>
        ArtefactBlocker=4, ViewBlocker=Default|Bullet, Full=Default|Bullet|ArtefactBlocker, Me=Full,
        VisionPhysics=Default, BulletsPhysics=Bullet, FieldOfView=Default, Visibility=Default, Observer=Default, Obstacle=Default
    }
}
