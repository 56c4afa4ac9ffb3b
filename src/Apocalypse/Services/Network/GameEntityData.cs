/*
 * Holds the fields shared by the serialized entity hierarchy and tells protobuf-net which subclass
 * a message holds through include tags 100–105. Include tags share the number space with this
 * class's member tags 1–9, so a new member must not take 100–105. Tags already in use must stay
 * fixed for data already written. Each subclass chains its Equals, GetHashCode and ToString to
 * this class before adding its own fields.
 */
using System;
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;

namespace Apocalypse.Services.Network
{
	[ProtoContract]
	[ProtoInclude(100, typeof(ActivatableMechanismData))]
	[ProtoInclude(101, typeof(ActivatorContainerData))]
	[ProtoInclude(102, typeof(CropContainerData))]
	[ProtoInclude(103, typeof(PowerupPlaceData))]
	[ProtoInclude(104, typeof(PowerupSpawnData))]
	[ProtoInclude(105, typeof(UnitEntityData))]
	[Serializable]
	public class GameEntityData : SerializableModelData
	{
		[ProtoMember(1)]
		public string ArmorInstanceId;

		[ProtoMember(2)]
		public Fixed4X4 Hitpoints;

		[ProtoMember(3)]
		public Float3 Position;

		[ProtoMember(4)]
		public bool IsAlive;

		[ProtoMember(5)]
		public bool IsVisibleInAttackCommands;

		[ProtoMember(6)]
		public Fixed4X4 MaxHitpoints;

		[ProtoMember(7)]
		public Single Weight;

		[ProtoMember(8)]
		public Boolean HasManualVisibility;

		[ProtoMember(9)]
		public Single Radius;

		protected bool Equals(GameEntityData other)
		{
			// Does not call base.Equals, so only the nine fields declared here take part; Position
			// goes through static Equals, so a null Position is allowed, while Hitpoints and
			// MaxHitpoints have their own Equals called directly.
			return string.Equals(ArmorInstanceId, other.ArmorInstanceId) && Hitpoints.Equals(other.Hitpoints) && Equals(Position, other.Position) && IsAlive == other.IsAlive && IsVisibleInAttackCommands == other.IsVisibleInAttackCommands && MaxHitpoints.Equals(other.MaxHitpoints) && Weight.Equals(other.Weight) && HasManualVisibility == other.HasManualVisibility && Radius.Equals(other.Radius);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Requiring the exact same runtime type means a base instance never equals a derived
			// one, which keeps equality symmetric across the hierarchy.
			if (obj.GetType() != GetType()) return false;
			return Equals((GameEntityData) obj);
		}

		public override int GetHashCode()
		{
			// unchecked lets each multiply by 397 wrap around on overflow instead of throwing in a
			// checked context.
			unchecked
			{
				var hashCode = (ArmorInstanceId != null ? ArmorInstanceId.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ Hitpoints.GetHashCode();
				hashCode = (hashCode * 397) ^ (Position != null ? Position.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ IsAlive.GetHashCode();
				hashCode = (hashCode * 397) ^ IsVisibleInAttackCommands.GetHashCode();
				hashCode = (hashCode * 397) ^ MaxHitpoints.GetHashCode();
				hashCode = (hashCode * 397) ^ Weight.GetHashCode();
				hashCode = (hashCode * 397) ^ HasManualVisibility.GetHashCode();
				hashCode = (hashCode * 397) ^ Radius.GetHashCode();
				return hashCode;
			}
		}

		public static bool operator ==(GameEntityData left, GameEntityData right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(GameEntityData left, GameEntityData right)
		{
			return !Equals(left, right);
		}

		public override string ToString()
		{
			// Starts with the runtime type name, so output from any subclass is headed by its
			// concrete class; Radius is printed under the label VisibilityRadius.
			return $"{GetType().Name}, ArmorInstanceId: {ArmorInstanceId}, HasManualVisibility: {HasManualVisibility}, Hitpoints: {Hitpoints}, IsAlive: {IsAlive}, IsVisibleInAttackCommands: {IsVisibleInAttackCommands}, MaxHitpoints: {MaxHitpoints}, Position: {Position}, VisibilityRadius: {Radius}, Weight: {Weight}";
		}
	}
}
