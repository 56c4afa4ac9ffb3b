/*
 * Serializable pair of float weights, protobuf fields 1 and 2, with value equality so instances
 * holding the same weights compare equal and hash alike.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class SelectTargetWeight
    {
        [ProtoMember(1)] public float CoreNavigationWeight;
        [ProtoMember(2)] public float UnitNavigationWeight;

        protected bool Equals(SelectTargetWeight other)
        {
            // float.Equals treats NaN as equal to NaN, and 0.0 as equal to -0.0.
            return CoreNavigationWeight.Equals(other.CoreNavigationWeight) && UnitNavigationWeight.Equals(other.UnitNavigationWeight);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((SelectTargetWeight) obj);
        }

        public override int GetHashCode()
        {
            // Multiplying the first hash by 397 before the XOR keeps swapped weights such as (1,
            // 2) and (2, 1) from always hashing alike.
            return (CoreNavigationWeight.GetHashCode() * 397) ^ UnitNavigationWeight.GetHashCode();
        }

        public static bool operator ==(SelectTargetWeight left, SelectTargetWeight right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(SelectTargetWeight left, SelectTargetWeight right)
        {
            return !Equals(left, right);
        }
    }
}
