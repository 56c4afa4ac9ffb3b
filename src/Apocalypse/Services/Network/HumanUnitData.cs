/*
 * Holds unit state that adds skill ids, energy and its cap, stress, and integer State and Gender
 * codes to UnitEntityData, carried under UnitEntityData's include tag 102. Its six tags have their
 * own scope, so tag 1 here does not clash with tag 1 in UnitEntityData or GameEntityData.
 */
using System;
using Apocalypse.NetClient.Utils;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[Serializable]
	public class HumanUnitData : UnitEntityData
	{
		[ProtoMember(1)]
		public string[] SkillInstanceIds;

		[ProtoMember(2)]
		public float Energy;

		[ProtoMember(3)]
		public float MaxEnergyCap;

		[ProtoMember(4)]
		public int State;

		[ProtoMember(5)]
		public float Stress;

		[ProtoMember(6)]
		public int Gender;

		protected bool Equals(HumanUnitData other)
		{
			// Float fields use float.Equals, so NaN matches NaN; State and Gender are plain int
			// comparisons.
			return base.Equals(other) && Comparer.AreEqual(SkillInstanceIds, other.SkillInstanceIds) && Energy.Equals(other.Energy) && MaxEnergyCap.Equals(other.MaxEnergyCap) && State == other.State && Stress.Equals(other.Stress) && Gender == other.Gender;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((HumanUnitData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				hashCode = (hashCode * 397) ^ (SkillInstanceIds != null ? SkillInstanceIds.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ Energy.GetHashCode();
				hashCode = (hashCode * 397) ^ MaxEnergyCap.GetHashCode();
				// State and Gender are ints and enter the hash as their own values.
				hashCode = (hashCode * 397) ^ State;
				hashCode = (hashCode * 397) ^ Stress.GetHashCode();
				hashCode = (hashCode * 397) ^ Gender;
				return hashCode;
			}
		}

		public static bool operator ==(HumanUnitData left, HumanUnitData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(HumanUnitData left, HumanUnitData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			// SkillInstanceIds is rendered by Formatter.ToString instead of the array's own
			// ToString.
			return $"{base.ToString()}, Energy: {Energy}, Gender: {Gender}, MaxEnergyCap: {MaxEnergyCap}, SkillInstanceIds: {Formatter.ToString<string>(SkillInstanceIds)}, State: {State}, Stress: {Stress}";
		}
	}
}
