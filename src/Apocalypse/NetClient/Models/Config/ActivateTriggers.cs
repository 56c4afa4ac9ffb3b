/*
 * Serializable value object of four trigger settings with protobuf field numbers 1-4, a readable
 * ToString, and field-by-field value equality that the == and != operators share.
 */
using System;
using ProtoBuf;

namespace Apocalypse.NetClient.Models.Config
{
    [Serializable]
    [ProtoContract]
    public class ActivateTriggers
    {
        [ProtoMember(1)] public EntityMask ActivateByEntities;
        [ProtoMember(2)] public float ActivateInRadius;
        [ProtoMember(3)] public int TicksToActivate;
        [ProtoMember(4)] public int TicksToStartCheckingTriggers;

        public override string ToString()
        {
            return $"ActivateByEntities: {ActivateByEntities}, ActivateInRadius: {ActivateInRadius}, " +
                   $"TicksToActivate: {TicksToActivate}, TicksToStartCheckingTriggers: {TicksToStartCheckingTriggers}";
        }

        protected bool Equals(ActivateTriggers other)
        {
            // ActivateInRadius is compared with float.Equals, so two NaN radii count as equal,
            // which plain == would reject.
            return ActivateByEntities == other.ActivateByEntities && ActivateInRadius.Equals(other.ActivateInRadius) && TicksToActivate == other.TicksToActivate && TicksToStartCheckingTriggers == other.TicksToStartCheckingTriggers;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requiring an exact type match means a subclass instance never equals a base
            // instance, keeping Equals symmetric.
            if (obj.GetType() != GetType()) return false;
            return Equals((ActivateTriggers) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the mask's integer value and folds each field in by multiplying by
                // 397 and XOR-ing; unchecked lets the products wrap instead of throwing.
                int hashCode = (int) ActivateByEntities;
                hashCode = (hashCode * 397) ^ ActivateInRadius.GetHashCode();
                hashCode = (hashCode * 397) ^ TicksToActivate;
                hashCode = (hashCode * 397) ^ TicksToStartCheckingTriggers;
                return hashCode;
            }
        }

        public static bool operator ==(ActivateTriggers left, ActivateTriggers right)
        {
            // Static object.Equals handles nulls first: two nulls compare equal, one null gives
            // false without reaching the instance method.
            return Equals(left, right);
        }

        public static bool operator !=(ActivateTriggers left, ActivateTriggers right)
        {
            return !Equals(left, right);
        }
    }
}
