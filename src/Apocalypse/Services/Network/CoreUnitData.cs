/*
 * Holds unit state that adds an array of skill instance ids to UnitEntityData and is carried under
 * UnitEntityData's include tag 100.
 */
using System;
using Apocalypse.NetClient.Utils;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[Serializable]
	public class CoreUnitData : UnitEntityData
	{
		[ProtoMember(1)]
		public string[] SkillInstanceIds;

		protected bool Equals(CoreUnitData other)
		{
			// Compares the unit and entity fields through the base overload first, then the id
			// arrays through Comparer.AreEqual.
			return base.Equals(other) && Comparer.AreEqual(SkillInstanceIds, other.SkillInstanceIds);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((CoreUnitData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Example: a base hash of 1 with null SkillInstanceIds gives 1 * 397 ^ 0 = 397.
				return (base.GetHashCode() * 397) ^ (SkillInstanceIds != null ? SkillInstanceIds.GetHashCode() : 0);
			}
		}

		public static bool operator ==(CoreUnitData left, CoreUnitData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(CoreUnitData left, CoreUnitData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			return $"{base.ToString()}, SkillInstanceIds: {Formatter.ToString<string>(SkillInstanceIds)}";
		}
	}
}
