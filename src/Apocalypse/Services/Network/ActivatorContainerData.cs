/*
 * Holds the serializable state of an entity with an appear delay, a tick count and a visible
 * range, carried under include tag 101 of GameEntityData with its own tags 1–3. Equals,
 * GetHashCode and ToString add these three fields after the base entity's fields.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[Serializable]
	public class ActivatorContainerData : GameEntityData
	{
		[ProtoMember(1)]
		public Int32 AppearDelay;

		[ProtoMember(2)]
		public Int64 TicksToAppear;
		
		[ProtoMember(3)]
		public Single VisibleRange;

		protected bool Equals(ActivatorContainerData other)
		{
			// VisibleRange uses float.Equals, which counts NaN as equal to NaN where == would not.
			return base.Equals(other) && AppearDelay == other.AppearDelay && TicksToAppear == other.TicksToAppear && VisibleRange.Equals(other.VisibleRange);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((ActivatorContainerData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				// An int hashes to itself, so AppearDelay is XORed in directly; with a base hash
				// of 0 and AppearDelay 5, this step gives 0 * 397 ^ 5 = 5.
				hashCode = (hashCode * 397) ^ AppearDelay;
				hashCode = (hashCode * 397) ^ TicksToAppear.GetHashCode();
				hashCode = (hashCode * 397) ^ VisibleRange.GetHashCode();
				return hashCode;
			}
		}

		public static bool operator ==(ActivatorContainerData left, ActivatorContainerData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ActivatorContainerData left, ActivatorContainerData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			return $"{base.ToString()}, AppearDelay: {AppearDelay}, TicksToAppear: {TicksToAppear}, VisibleRange: {VisibleRange}";
		}
	}
}
