/*
 * Converts weapon settings and a small family of vector-like data values to and from the protocol
 * buffer wire format, as hand-written members of a protobuf-net TypeModel. Each Write method
 * writes a field, under a fixed field number and wire type, only when its value is not zero, null
 * or the default. Each Read method loops over field headers, creates its target object when it
 * first needs one, and merges the decoded fields into it. ADataType values are polymorphic: the
 * concrete subtype selects a wrapper field numbered 100 to 104, and its body is nested inside as a
 * length-delimited sub-item. Each Write and Read pair must keep the same field numbers and wire
 * types, or the other side will misread or skip the data.
 */
using System;

using ProtoBuf;

using ProtoBuf.Meta;

using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;



public sealed partial class PacketSerializer : TypeModel {
	/// <summary>
	/// Writes a WeaponConfig as fields 1 to 24 in ascending order, leaving out every zero or null
	/// member. For example, a Cone weapon with AreaOfEffectParameter1 = 2.5f and everything else
	/// zero produces only two fields: tag 0x08 followed by varint 1, then tag 0x15 followed by the
	/// four little-endian bytes of 2.5f.
	/// </summary>
	private static void WriteWeaponConfig(global::Apocalypse.NetClient.Models.Config.WeaponConfig @this, global::ProtoBuf.ProtoWriter writer)
{
	// Only the exact WeaponConfig type is accepted. A derived instance is rejected through
	// ThrowUnexpectedSubtype, because this method writes only WeaponConfig's own members.
	if (@this.GetType() != typeof(global::Apocalypse.NetClient.Models.Config.WeaponConfig)) {
		TypeModel.ThrowUnexpectedSubtype(typeof (global::Apocalypse.NetClient.Models.Config.WeaponConfig), @this.GetType());
	}
	// AreaOfEffect
	switch (@this.AreaOfEffect) {
	// Ray maps to wire value 0, which is the protobuf default, so nothing is written for it. A
	// reader then sees no field 1 and keeps whatever AreaOfEffect its target object already holds.
	case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Ray:
		break;
	// The other three members use explicit wire values 1 to 3, the same numbers ReadWeaponConfig
	// decodes.
	case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Cone:
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(1, writer);
		break;
	case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.CircleInPoint:
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(2, writer);
		break;
	case global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.RayReducingDamage:
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(3, writer);
		break;
	// An enum value outside the four known members writes the field header and then throws through
	// ThrowEnumException, so the caller gets an exception rather than an encoded number.
	default:
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.ThrowEnumException(writer, @this.AreaOfEffect);
		break;
	}
	// AreaOfEffectParameter1
	if (@this.AreaOfEffectParameter1 != 0) {
		ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.AreaOfEffectParameter1, writer);
	}
	// AreaOfEffectParameter2
	if (@this.AreaOfEffectParameter2 != 0) {
		ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.AreaOfEffectParameter2, writer);
	}
	// AttackChance
	if (@this.AttackChance != 0) {
		// Integer members are varints. A negative value such as -1 passes the non-zero test and,
		// under standard protobuf int32 encoding, takes ten bytes on the wire.
		ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.AttackChance, writer);
	}
	// AttackCooldownTicks
	if (@this.AttackCooldownTicks != 0) {
		ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.AttackCooldownTicks, writer);
	}
	// AttackDistance
	if (@this.AttackDistance != 0) {
		ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.AttackDistance, writer);
	}
	// AttackMinDistance
	if (@this.AttackMinDistance != 0) {
		ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.AttackMinDistance, writer);
	}
	// BulletCountInFireQueue
	if (@this.BulletCountInFireQueue != 0) {
		ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.BulletCountInFireQueue, writer);
	}
	// BulletDamageEntities
	if (@this.BulletDamageEntities != default(global::Apocalypse.NetClient.Models.Config.EntityMask)) {
		ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)@this.BulletDamageEntities, writer);
	}
	// BulletFlyThroughEntities
	if (@this.BulletFlyThroughEntities != default(global::Apocalypse.NetClient.Models.Config.EntityMask)) {
		ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)@this.BulletFlyThroughEntities, writer);
	}
	// ClipSize
	if (@this.ClipSize != 0) {
		ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.ClipSize, writer);
	}
	// CritChance
	if (@this.CritChance != 0) {
		ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.CritChance, writer);
	}
	// CritMultiplier
	if (@this.CritMultiplier != 0) {
		ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.CritMultiplier, writer);
	}
	// Damage
	if (@this.Damage != null) {
		ProtoWriter.WriteFieldHeader(14, global::ProtoBuf.WireType.String, writer);
		SubItemToken damageToken = ProtoWriter.StartSubItem(@this.Damage, writer);
		WriteATransportObject(@this.Damage, writer);
		ProtoWriter.EndSubItem(damageToken, writer);
	}
	// PushChance
	if (@this.PushChance != 0) {
		ProtoWriter.WriteFieldHeader(15, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.PushChance, writer);
	}
	// PushImpulse
	if (@this.PushImpulse != 0) {
		ProtoWriter.WriteFieldHeader(16, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.PushImpulse, writer);
	}
	// ReloadEventId
	if (@this.ReloadEventId != null) {
		ProtoWriter.WriteFieldHeader(17, global::ProtoBuf.WireType.String, writer);
		ProtoWriter.WriteString(@this.ReloadEventId, writer);
	}
	// ReloadTicks
	if (@this.ReloadTicks != 0) {
		ProtoWriter.WriteFieldHeader(18, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.ReloadTicks, writer);
	}
	// ShootEventId
	if (@this.ShootEventId != null) {
		ProtoWriter.WriteFieldHeader(19, global::ProtoBuf.WireType.String, writer);
		ProtoWriter.WriteString(@this.ShootEventId, writer);
	}
	// TimeoutTicksBetweenFireQueues
	if (@this.TimeoutTicksBetweenFireQueues != 0) {
		ProtoWriter.WriteFieldHeader(20, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.TimeoutTicksBetweenFireQueues, writer);
	}
	// Weight
	if (@this.Weight != 0) {
		ProtoWriter.WriteFieldHeader(21, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.Weight, writer);
	}
	// AreaOfEffectParameter3
	if (@this.AreaOfEffectParameter3 != 0) {
		ProtoWriter.WriteFieldHeader(22, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.AreaOfEffectParameter3, writer);
	}
	// WarmupTime
	if (@this.WarmupTime != 0) {
		ProtoWriter.WriteFieldHeader(23, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.WarmupTime, writer);
	}
	// CooldownTimeAfterWarmup
	if (@this.CooldownTimeAfterWarmup != 0) {
		ProtoWriter.WriteFieldHeader(24, global::ProtoBuf.WireType.Fixed32, writer);
		ProtoWriter.WriteSingle(@this.CooldownTimeAfterWarmup, writer);
	}
}

		/// <summary>
		/// Reads a WeaponConfig by merging into value when one is passed in. Otherwise it creates a
		/// new object as soon as any field arrives, or at the end of an empty message, so it never
		/// returns null. Members that were zero on the writer are absent from the wire, so merging
		/// into an existing object keeps that object's old values for them.
		/// </summary>
		private static global::Apocalypse.NetClient.Models.Config.WeaponConfig ReadWeaponConfig(global::Apocalypse.NetClient.Models.Config.WeaponConfig value, global::ProtoBuf.ProtoReader reader)
{
	int fieldNumber;
	// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
	// loop.
	while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
		switch (fieldNumber) {
			case 1:
			{
				// Every case begins with the same create-and-NoteObject step, so whichever field
				// arrives first creates the object and registers it with the reader before any
				// member is assigned.
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
	global::Apocalypse.NetClient.Models.Config.AreaOfEffectType? tmp = default(global::Apocalypse.NetClient.Models.Config.AreaOfEffectType?);
	// For example, wire value 2 decodes to CircleInPoint. A value such as 7 reaches the default
	// branch and ThrowEnumException, which is the only path that leaves tmp without a value.
	int raw = reader.ReadInt32();
	switch (raw) {
		case 0: tmp = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Ray; break;
		case 1: tmp = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.Cone; break;
		case 2: tmp = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.CircleInPoint; break;
		case 3: tmp = global::Apocalypse.NetClient.Models.Config.AreaOfEffectType.RayReducingDamage; break;
		default: reader.ThrowEnumException(typeof (global::Apocalypse.NetClient.Models.Config.AreaOfEffectType), raw); break;
	}
	value.AreaOfEffect = tmp.Value;
				break;
			}
			case 2:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AreaOfEffectParameter1 = reader.ReadSingle();
				break;
			}
			case 3:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AreaOfEffectParameter2 = reader.ReadSingle();
				break;
			}
			case 4:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AttackChance = reader.ReadInt32();
				break;
			}
			case 5:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AttackCooldownTicks = reader.ReadInt32();
				break;
			}
			case 6:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AttackDistance = reader.ReadSingle();
				break;
			}
			case 7:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AttackMinDistance = reader.ReadSingle();
				break;
			}
			case 8:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.BulletCountInFireQueue = reader.ReadInt32();
				break;
			}
			case 9:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				// The cast keeps every bit of the integer read, whether or not it matches a named
				// EntityMask member.
				value.BulletDamageEntities = (global::Apocalypse.NetClient.Models.Config.EntityMask)reader.ReadInt32();
				break;
			}
			case 10:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.BulletFlyThroughEntities = (global::Apocalypse.NetClient.Models.Config.EntityMask)reader.ReadInt32();
				break;
			}
			case 11:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.ClipSize = reader.ReadInt32();
				break;
			}
			case 12:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.CritChance = reader.ReadSingle();
				break;
			}
			case 13:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.CritMultiplier = reader.ReadSingle();
				break;
			}
			case 14:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
	// The current Damage is passed to ReadATransportObject so an existing object can be merged
	// into. The result is cast to Int2, which throws InvalidCastException for any other non-null
	// type, and a null result leaves the previous Damage in place.
	var oldVal = value.Damage;
	SubItemToken token = ProtoReader.StartSubItem(reader);
	var newVal = (global::Apocalypse.NetClient.Models.Data.Int2)ReadATransportObject(oldVal, reader);
	ProtoReader.EndSubItem(token, reader);
	if (newVal != null) value.Damage = newVal;
				break;
			}
			case 15:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.PushChance = reader.ReadSingle();
				break;
			}
			case 16:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.PushImpulse = reader.ReadSingle();
				break;
			}
			case 17:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				// Only a non-null string replaces ReloadEventId, and the member keeps its previous
				// value whenever field 17 does not appear.
				var oldVal = reader.ReadString();
				if (oldVal != null) value.ReloadEventId = oldVal;
				break;
			}
			case 18:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.ReloadTicks = reader.ReadInt32();
				break;
			}
			case 19:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				var oldVal = reader.ReadString();
				if (oldVal != null) value.ShootEventId = oldVal;
				break;
			}
			case 20:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.TimeoutTicksBetweenFireQueues = reader.ReadInt32();
				break;
			}
			case 21:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.Weight = reader.ReadInt32();
				break;
			}
			case 22:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.AreaOfEffectParameter3 = reader.ReadSingle();
				break;
			}
			case 23:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.WarmupTime = reader.ReadSingle();
				break;
			}
			case 24:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
				value.CooldownTimeAfterWarmup = reader.ReadSingle();
				break;
			}

			// Unknown field numbers are skipped with SkipField, so messages that carry extra
			// fields still load. The object is created first here as well.
			default:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
	reader.SkipField();
				break;
			}
		}
	}
	// Covers a message with no fields at all, so the caller still receives a WeaponConfig rather
	// than null.
	if (value == null) { value = new global::Apocalypse.NetClient.Models.Config.WeaponConfig(); ProtoReader.NoteObject(value, reader); }
	return value;

}
/// <summary>
/// Writes an ADataType by wrapping its concrete subtype in field 100 for Int2, 101 for Float2, 102
/// for PairFixed4X4, 103 for Int3 or 104 for Float3, with the subtype's own fields nested inside.
/// Because each test uses is, a class derived from Int2 takes the first branch and is then rejected
/// by WriteInt2's exact-type check.
/// </summary>
private static void WriteADataType(global::Apocalypse.NetClient.Models.Data.ADataType @this, global::ProtoBuf.ProtoWriter writer)
{
	global::Apocalypse.NetClient.Models.Data.Int2 sub0 = @this as global::Apocalypse.NetClient.Models.Data.Int2;
	if (@this is global::Apocalypse.NetClient.Models.Data.Int2)
	{
		// Field 100 is length-delimited, and the nested Int2 body is exactly what WriteInt2 writes
		// between StartSubItem and EndSubItem.
		ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, writer);
		SubItemToken token0 = ProtoWriter.StartSubItem(null, writer);
		WriteInt2(sub0, writer);
		ProtoWriter.EndSubItem(token0, writer);
	} else
	{
		global::Apocalypse.NetClient.Models.Data.Float2 sub1 = @this as global::Apocalypse.NetClient.Models.Data.Float2;
	if (@this is global::Apocalypse.NetClient.Models.Data.Float2)
	{
		ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, writer);
		SubItemToken token1 = ProtoWriter.StartSubItem(null, writer);
		WriteFloat2(sub1, writer);
		ProtoWriter.EndSubItem(token1, writer);
	} else
	{
		global::Apocalypse.NetClient.Models.Data.PairFixed4X4 sub2 = @this as global::Apocalypse.NetClient.Models.Data.PairFixed4X4;
	if (@this is global::Apocalypse.NetClient.Models.Data.PairFixed4X4)
	{
		ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, writer);
		SubItemToken token2 = ProtoWriter.StartSubItem(null, writer);
		WritePairFixed4X4(sub2, writer);
		ProtoWriter.EndSubItem(token2, writer);
	} else
	{
		global::Apocalypse.NetClient.Models.Data.Int3 sub3 = @this as global::Apocalypse.NetClient.Models.Data.Int3;
	if (@this is global::Apocalypse.NetClient.Models.Data.Int3)
	{
		ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, writer);
		SubItemToken token3 = ProtoWriter.StartSubItem(null, writer);
		WriteInt3(sub3, writer);
		ProtoWriter.EndSubItem(token3, writer);
	} else
	{
		global::Apocalypse.NetClient.Models.Data.Float3 sub4 = @this as global::Apocalypse.NetClient.Models.Data.Float3;
	if (@this is global::Apocalypse.NetClient.Models.Data.Float3)
	{
		ProtoWriter.WriteFieldHeader(104, global::ProtoBuf.WireType.String, writer);
		SubItemToken token4 = ProtoWriter.StartSubItem(null, writer);
		WriteFloat3(sub4, writer);
		ProtoWriter.EndSubItem(token4, writer);
	} else
	{
	// Reached when no listed subtype matched. An instance whose type is exactly ADataType writes
	// nothing and produces an empty message, while any other derived type throws through
	// ThrowUnexpectedSubtype.
	if (@this.GetType() != typeof(global::Apocalypse.NetClient.Models.Data.ADataType)) {
		TypeModel.ThrowUnexpectedSubtype(typeof (global::Apocalypse.NetClient.Models.Data.ADataType), @this.GetType());
	}
	}
	}
	}
	}
	}
}

		/// <summary>
		/// Reads an ADataType whose concrete type is chosen by the wrapper field number, mirroring
		/// WriteADataType. Unlike ReadWeaponConfig it never creates a base instance on its own. If
		/// no instance has been passed in or built from a subtype field, an unknown field or the
		/// end of the message throws through ThrowCannotCreateInstance.
		/// </summary>
		private static global::Apocalypse.NetClient.Models.Data.ADataType ReadADataType(global::Apocalypse.NetClient.Models.Data.ADataType value, global::ProtoBuf.ProtoReader reader)
{
	int fieldNumber;
	while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
		switch (fieldNumber) {
			case 100:
			{
				// When the existing value is a different subtype, a new Int2 is created and
				// registered with NoteObject, and value becomes the result of ProtoReader.Merge
				// applied to the old object and the new one. When value is null this step is
				// skipped, and ReadInt2 creates the instance itself.
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Data.Int2))
				{
				var tmp0 = new global::Apocalypse.NetClient.Models.Data.Int2();
				global::ProtoBuf.ProtoReader.NoteObject(tmp0, reader);
				value = (global::Apocalypse.NetClient.Models.Data.ADataType)ProtoReader.Merge(reader, value, tmp0);
				}
				var oldVal = (global::Apocalypse.NetClient.Models.Data.Int2)value;
				SubItemToken token0 = ProtoReader.StartSubItem(reader);
				var newVal = ReadInt2(oldVal, reader);
				ProtoReader.EndSubItem(token0, reader);
				// The result replaces value, so if one message holds several wrapper fields the
				// last one sets the final subtype. For example, field 100 followed by field 101
				// ends as a Float2.
				value = newVal;
				break;
			}
			case 101:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Data.Float2))
				{
				var tmp0 = new global::Apocalypse.NetClient.Models.Data.Float2();
				global::ProtoBuf.ProtoReader.NoteObject(tmp0, reader);
				value = (global::Apocalypse.NetClient.Models.Data.ADataType)ProtoReader.Merge(reader, value, tmp0);
				}
				var oldVal = (global::Apocalypse.NetClient.Models.Data.Float2)value;
				SubItemToken token0 = ProtoReader.StartSubItem(reader);
				var newVal = ReadFloat2(oldVal, reader);
				ProtoReader.EndSubItem(token0, reader);
				value = newVal;
				break;
			}
			case 102:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Data.PairFixed4X4))
				{
				var tmp0 = new global::Apocalypse.NetClient.Models.Data.PairFixed4X4();
				global::ProtoBuf.ProtoReader.NoteObject(tmp0, reader);
				value = (global::Apocalypse.NetClient.Models.Data.ADataType)ProtoReader.Merge(reader, value, tmp0);
				}
				var oldVal = (global::Apocalypse.NetClient.Models.Data.PairFixed4X4)value;
				SubItemToken token0 = ProtoReader.StartSubItem(reader);
				var newVal = ReadPairFixed4X4(oldVal, reader);
				ProtoReader.EndSubItem(token0, reader);
				value = newVal;
				break;
			}
			case 103:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Data.Int3))
				{
				var tmp0 = new global::Apocalypse.NetClient.Models.Data.Int3();
				global::ProtoBuf.ProtoReader.NoteObject(tmp0, reader);
				value = (global::Apocalypse.NetClient.Models.Data.ADataType)ProtoReader.Merge(reader, value, tmp0);
				}
				var oldVal = (global::Apocalypse.NetClient.Models.Data.Int3)value;
				SubItemToken token0 = ProtoReader.StartSubItem(reader);
				var newVal = ReadInt3(oldVal, reader);
				ProtoReader.EndSubItem(token0, reader);
				value = newVal;
				break;
			}
			case 104:
			{
				if (value != null && !(value is global::Apocalypse.NetClient.Models.Data.Float3))
				{
				var tmp0 = new global::Apocalypse.NetClient.Models.Data.Float3();
				global::ProtoBuf.ProtoReader.NoteObject(tmp0, reader);
				value = (global::Apocalypse.NetClient.Models.Data.ADataType)ProtoReader.Merge(reader, value, tmp0);
				}
				var oldVal = (global::Apocalypse.NetClient.Models.Data.Float3)value;
				SubItemToken token0 = ProtoReader.StartSubItem(reader);
				var newVal = ReadFloat3(oldVal, reader);
				ProtoReader.EndSubItem(token0, reader);
				value = newVal;
				break;
			}

			default:
			{
				// An unknown field throws when there is no instance yet, and is skipped once one
				// exists.
				if (value == null) TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.NetClient.Models.Data.ADataType));
				reader.SkipField();
				break;
			}
		}
	}
	// An empty message with a null value throws here instead of returning null.
	if (value == null) TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.NetClient.Models.Data.ADataType));
	return value;

}
/// <summary>
/// Writes an Int2 as varint field 1 for X and field 2 for Y, leaving out either one when it is
/// zero. For example, X = 3 and Y = 0 give only the bytes 0x08 0x03. The exact Int2 type is
/// required.
/// </summary>
private static void WriteInt2(global::Apocalypse.NetClient.Models.Data.Int2 @this, global::ProtoBuf.ProtoWriter writer)
{
	if (@this.GetType() != typeof(global::Apocalypse.NetClient.Models.Data.Int2)) {
		TypeModel.ThrowUnexpectedSubtype(typeof (global::Apocalypse.NetClient.Models.Data.Int2), @this.GetType());
	}
	// X
	if (@this.X != 0) {
		ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.X, writer);
	}
	// Y
	if (@this.Y != 0) {
		ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
		ProtoWriter.WriteInt32(@this.Y, writer);
	}
}

		/// <summary>
		/// Reads Int2 fields into value, creating a new Int2 when value is null, and returns a
		/// fresh Int2 for an empty message. A coordinate missing from the message keeps its old
		/// value, so merging X = 3 into an object holding (5, 7) gives (3, 7).
		/// </summary>
		private static global::Apocalypse.NetClient.Models.Data.Int2 ReadInt2(global::Apocalypse.NetClient.Models.Data.Int2 value, global::ProtoBuf.ProtoReader reader)
{
	int fieldNumber;
	while ((fieldNumber = reader.ReadFieldHeader()) > 0) {
		switch (fieldNumber) {
			case 1:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Data.Int2(); ProtoReader.NoteObject(value, reader); }
				value.X = reader.ReadInt32();
				break;
			}
			case 2:
			{
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Data.Int2(); ProtoReader.NoteObject(value, reader); }
				value.Y = reader.ReadInt32();
				break;
			}

			default:
			{
				// Unknown fields are skipped, but an instance is created first so the method still
				// returns an Int2.
				if (value == null) { value = new global::Apocalypse.NetClient.Models.Data.Int2(); ProtoReader.NoteObject(value, reader); }
	reader.SkipField();
				break;
			}
		}
	}
	if (value == null) { value = new global::Apocalypse.NetClient.Models.Data.Int2(); ProtoReader.NoteObject(value, reader); }
	return value;

}
}
