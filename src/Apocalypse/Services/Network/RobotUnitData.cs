/*
 * Holds unit state that adds target-selection weights and an appear delay to UnitEntityData,
 * carried under its include tag 101.
 */
using System;
using Apocalypse.NetClient.Models.Config;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[Serializable]
	public class RobotUnitData : UnitEntityData
	{
		[ProtoMember(1)]
		public SelectTargetWeight SelectTargetWeights;

		[ProtoMember(2)]
		public int AppearDelayTime;

		protected bool Equals(RobotUnitData other)
		{
			// Static Equals compares SelectTargetWeights null-safely and otherwise defers to that
			// type's own Equals.
			return base.Equals(other) && Equals(SelectTargetWeights, other.SelectTargetWeights) && AppearDelayTime == other.AppearDelayTime;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((RobotUnitData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				// A null SelectTargetWeights adds 0 at this step.
				hashCode = (hashCode * 397) ^ (SelectTargetWeights != null ? SelectTargetWeights.GetHashCode() : 0);
				// AppearDelayTime is an int and enters as its own value: from a hash of 2 and a
				// delay of 3, this gives 2 * 397 ^ 3 = 794 ^ 3 = 793.
				hashCode = (hashCode * 397) ^ AppearDelayTime;
				return hashCode;
			}
		}

		public static bool operator ==(RobotUnitData left, RobotUnitData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(RobotUnitData left, RobotUnitData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			return $"{base.ToString()}, AppearDelayTime: {AppearDelayTime}, SelectTargetWeights: {SelectTargetWeights}";
		}
	}
}
