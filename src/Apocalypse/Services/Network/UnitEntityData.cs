/*
 * Holds the serializable movement, attack and speed state of units, layered on GameEntityData
 * under its include tag 105. It routes to CoreUnitData, RobotUnitData and HumanUnitData through
 * include tags 100–102. Its member tags run 1–8 and 10–23 and must stay below 100, since include
 * tags share the same number space. Equals, GetHashCode and ToString each cover all twenty-two
 * fields declared here after the base entity fields, so a new field needs a matching step in each.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Utils;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[ProtoInclude(100, typeof(CoreUnitData))]
	[ProtoInclude(101, typeof(RobotUnitData))]
	[ProtoInclude(102, typeof(HumanUnitData))]
	[Serializable]
	public class UnitEntityData : GameEntityData
	{
		/// <summary>
		/// The code handles a null Damage and null Float3 fields: equality uses static Equals, and
		/// hashing checks for null before calling GetHashCode.
		/// </summary>
		[ProtoMember(1)]
		public Int2 Damage;

		[ProtoMember(2)]
		public int NavFlags;

		[ProtoMember(3)]
		public float Speed;

		[ProtoMember(4)]
		public int FrameWhenSavedVelocityImpulse;

		[ProtoMember(5)]
		public Float3 SavedVelocityImpulse;

		[ProtoMember(6)]
		public Float3 Destination;

		[ProtoMember(7)]
		public bool IsFunctional;

		[ProtoMember(8)]
		public bool IsMoving;

		/// <summary>
		/// Serialized data identifies each field by its tag, so tag numbers already in use must not
		/// be reassigned.
		/// </summary>
		[ProtoMember(10)]
		public int LastAttackTick;

		[ProtoMember(11)]
		public string WeaponInstanceId;

		[ProtoMember(12)]
		public Float3 TempRigidbodyData;

		[ProtoMember(13)]
		public float Drag;

		[ProtoMember(14)]
		public float PathDistance;

		[ProtoMember(15)]
		public float PushDamageModifier;

		[ProtoMember(16)]
		public float PushFragileModifier;

		[ProtoMember(17)]
		public bool IsAttacking;

		[ProtoMember(18)]
		public bool IsReloadingDuringAttack;
		
		[ProtoMember(19)]
		public float SpeedBaseValue;

		[ProtoMember(20)]
		public float[] SpeedMultiplicators;

		[ProtoMember(21)]
		public float SpeedMultiplicator;

		[ProtoMember(22)]
		public float SpeedAddititveValue;
		
		[ProtoMember(23)]
		public bool IsAttackingThisTick;

		public override string ToString()
		{
			// Fields are listed alphabetically after the base entity text.
			return $"{base.ToString()}, Damage: {Damage}, Destination: {Destination}, Drag: {Drag}, FrameWhenSavedVelocityImpulse: {FrameWhenSavedVelocityImpulse}, IsAttacking: {IsAttacking}, IsAttackingThisTick: {IsAttackingThisTick}, IsFunctional: {IsFunctional}, IsMoving: {IsMoving}, IsReloadingDuringAttack: {IsReloadingDuringAttack}, LastAttackTick: {LastAttackTick}, NavFlags: {NavFlags}, PathDistance: {PathDistance}, PushDamageModifier: {PushDamageModifier}, PushFragileModifier: {PushFragileModifier}, SavedVelocityImpulse: {SavedVelocityImpulse}, Speed: {Speed}, SpeedAddititveValue: {SpeedAddititveValue}, SpeedBaseValue: {SpeedBaseValue}, SpeedMultiplicator: {SpeedMultiplicator}, SpeedMultiplicators: {SpeedMultiplicators}, TempRigidbodyData: {TempRigidbodyData}, WeaponInstanceId: {WeaponInstanceId}";
		}

		protected bool Equals(UnitEntityData other)
		{
			// Compares the base entity fields first through the GameEntityData overload, then each
			// field in declaration order. Float fields use float.Equals, so NaN equals NaN;
			// reference-typed fields go through null-safe static Equals; SpeedMultiplicators goes
			// through Comparer.AreEqual.
			return base.Equals(other) && Equals(Damage, other.Damage) && NavFlags == other.NavFlags && Speed.Equals(other.Speed) && FrameWhenSavedVelocityImpulse == other.FrameWhenSavedVelocityImpulse && Equals(SavedVelocityImpulse, other.SavedVelocityImpulse) && Equals(Destination, other.Destination) && IsFunctional == other.IsFunctional && IsMoving == other.IsMoving && LastAttackTick == other.LastAttackTick && string.Equals(WeaponInstanceId, other.WeaponInstanceId) && Equals(TempRigidbodyData, other.TempRigidbodyData) && Drag.Equals(other.Drag) && PathDistance.Equals(other.PathDistance) && PushDamageModifier.Equals(other.PushDamageModifier) && PushFragileModifier.Equals(other.PushFragileModifier) && IsAttacking == other.IsAttacking && IsReloadingDuringAttack == other.IsReloadingDuringAttack && SpeedBaseValue.Equals(other.SpeedBaseValue) && Comparer.AreEqual(SpeedMultiplicators, other.SpeedMultiplicators) && SpeedMultiplicator.Equals(other.SpeedMultiplicator) && SpeedAddititveValue.Equals(other.SpeedAddititveValue) && IsAttackingThisTick == other.IsAttackingThisTick;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Because the runtime type must match exactly, a RobotUnitData and a HumanUnitData
			// with identical unit fields still compare unequal.
			if (obj.GetType() != GetType()) return false;
			return Equals((UnitEntityData) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = base.GetHashCode();
				hashCode = (hashCode * 397) ^ (Damage != null ? Damage.GetHashCode() : 0);
				// Int fields such as NavFlags, FrameWhenSavedVelocityImpulse and LastAttackTick
				// are XORed in as their own values.
				hashCode = (hashCode * 397) ^ NavFlags;
				hashCode = (hashCode * 397) ^ Speed.GetHashCode();
				hashCode = (hashCode * 397) ^ FrameWhenSavedVelocityImpulse;
				hashCode = (hashCode * 397) ^ (SavedVelocityImpulse != null ? SavedVelocityImpulse.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (Destination != null ? Destination.GetHashCode() : 0);
				// A bool hashes to 1 for true and 0 for false, so from a running hash h this step
				// gives h * 397 ^ 1 when IsFunctional is true.
				hashCode = (hashCode * 397) ^ IsFunctional.GetHashCode();
				hashCode = (hashCode * 397) ^ IsMoving.GetHashCode();
				hashCode = (hashCode * 397) ^ LastAttackTick;
				hashCode = (hashCode * 397) ^ (WeaponInstanceId != null ? WeaponInstanceId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (TempRigidbodyData != null ? TempRigidbodyData.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ Drag.GetHashCode();
				hashCode = (hashCode * 397) ^ PathDistance.GetHashCode();
				hashCode = (hashCode * 397) ^ PushDamageModifier.GetHashCode();
				hashCode = (hashCode * 397) ^ PushFragileModifier.GetHashCode();
				hashCode = (hashCode * 397) ^ IsAttacking.GetHashCode();
				hashCode = (hashCode * 397) ^ IsReloadingDuringAttack.GetHashCode();
				hashCode = (hashCode * 397) ^ SpeedBaseValue.GetHashCode();
				// A null array adds 0 here.
				hashCode = (hashCode * 397) ^ (SpeedMultiplicators != null ? SpeedMultiplicators.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ SpeedMultiplicator.GetHashCode();
				hashCode = (hashCode * 397) ^ SpeedAddititveValue.GetHashCode();
				hashCode = (hashCode * 397) ^ IsAttackingThisTick.GetHashCode();
				return hashCode;
			}
		}

		/// <summary>
		/// Static object.Equals returns true when both sides are null and false when only one is,
		/// and otherwise calls the virtual Equals(object) above.
		/// </summary>
		public static bool operator ==(UnitEntityData left, UnitEntityData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(UnitEntityData left, UnitEntityData right)
		{
			return !Equals(left, right);
		}
	}
}
