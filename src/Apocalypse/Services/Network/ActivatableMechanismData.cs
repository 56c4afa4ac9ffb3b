/*
 * Holds the serializable state of a mechanism driven by tick counters: its activation state, ticks
 * to activate and appear, appear and start-activating ticks, and its triggers. protobuf-net writes
 * these six fields under tags 1–6 inside the subtype data that GameEntityData selects with include
 * tag 100, so the tags only need to be unique within this class. Equals, GetHashCode and ToString
 * each go to the base entity first and then cover the same six fields, so a field added here needs
 * a step in all three.
 */
using System;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[Serializable]
	public class ActivatableMechanismData : GameEntityData
	{
		[ProtoMember(1)]
		public ActivatableMechanismState ActivatedState;

		[ProtoMember(2)]
		public Int64 TicksToActivate;

		[ProtoMember(3)]
		public Int64 TicksToAppear;
		
		[ProtoMember(4)]
		public ActivateTriggers ActivateTriggers;
		
		[ProtoMember(5)]
		public long AppearTick;
		
		[ProtoMember(6)]
		public long StartActivatingTick;

		protected bool Equals(ActivatableMechanismData other)
		{
			return base.Equals(other) 
			       && ActivatedState == other.ActivatedState 
			       && TicksToActivate == other.TicksToActivate 
			       && TicksToAppear == other.TicksToAppear 
			       && Equals(ActivateTriggers, other.ActivateTriggers) 
			       && AppearTick == other.AppearTick 
			       && StartActivatingTick == other.StartActivatingTick;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact runtime type must match, so an instance never equals one of another type
			// even when every shared field matches.
			if (obj.GetType() != GetType()) return false;
			return Equals((ActivatableMechanismData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				// The cast puts the state's integer value straight into the hash.
				hashCode = (hashCode * 397) ^ (int) ActivatedState;
				hashCode = (hashCode * 397) ^ TicksToActivate.GetHashCode();
				hashCode = (hashCode * 397) ^ TicksToAppear.GetHashCode();
				hashCode = (hashCode * 397) ^ (ActivateTriggers != null ? ActivateTriggers.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ AppearTick.GetHashCode();
				hashCode = (hashCode * 397) ^ StartActivatingTick.GetHashCode();
				return hashCode;
			}
		}

		public static bool operator ==(ActivatableMechanismData left, ActivatableMechanismData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ActivatableMechanismData left, ActivatableMechanismData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			return $"{base.ToString()}, ActivatedState: {ActivatedState}, ActivateTriggers: {ActivateTriggers}, AppearTick: {AppearTick}, StartActivatingTick: {StartActivatingTick}, TicksToActivate: {TicksToActivate}, TicksToAppear: {TicksToAppear}";
		}
	}
}
