using System;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
    [Serializable]
    [ProtoContract]
    public class PlayerResources
    {
        [ProtoMember(1)]
        public int Spares;

        [ProtoMember(2)]
        public int Banks;

        /// <summary>
        /// Pays a cost: a new object, each resource reduced by the other's, with no floor at zero.
        /// </summary>
        public static PlayerResources operator -(PlayerResources left, PlayerResources right)
        {
            return new PlayerResources { Spares = left.Spares - right.Spares, Banks = left.Banks - right.Banks };
        }
    }
}
