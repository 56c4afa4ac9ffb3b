/*
 * Serializes the level generator and level geometry settings objects to and from the protobuf wire
 * format through protobuf-net's ProtoWriter and ProtoReader. Each Write method checks that the
 * object is exactly the expected type, then emits its properties in ascending field-number order.
 * Any property that holds its type's default (zero, false or null) is skipped. Each Read method
 * loops over field headers until the reader reports none left, creating the target object on
 * demand and assigning whichever known field arrives. Because the writer omits defaults, a
 * property absent from the wire keeps the value it already had in the object being read into.
 */
using System;
using Apocalypse.NetClient.Models;
using Apocalypse.NetClient.Models.Settings;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class PacketSerializer : TypeModel {
/// <summary>
/// Ints and bools go out as WireType.Variant, floats as WireType.Fixed32 (four little-endian bytes)
/// and strings as WireType.String. The field numbers and wire types here form the contract with
/// ReadLevelGeneratorSettings. Changing either in one method needs the matching change in the
/// other.
/// </summary>
private static void WriteLevelGeneratorSettings(global::Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings c, ProtoWriter d){
// Any object whose runtime type is not exactly LevelGeneratorSettings, such as a derived class, is
// handed with both types to ThrowUnexpectedSubtype. A null c throws NullReferenceException at
// c.GetType(), so callers must pass an instance.
if(c.GetType()!=typeof(global::Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings))ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings),c.GetType());
	int num; 
	// The do/while(false) runs its body exactly once and only scopes the block. A property left at
	// 0 produces no bytes at all.
	do
		if ((num = c.BuildingExtraDoorPerWallCount) != 0) {
			// The tag is the field number shifted left three bits, ORed with the wire type. For
			// example, BuildingExtraDoorPerWallCount = 3 writes tag byte 0x08 ((1 << 3) | 0) and
			// then varint 0x03.
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, d);
			// Varint int32 uses seven bits per byte, so 300 becomes 0xAC 0x02. A negative value is
			// sign-extended to 64 bits and takes ten bytes.
			ProtoWriter.WriteInt32(num, d);
		}
	while(       false);
	int num2; 
	do
		if ((num2 = c.BuildingMaxBuildingArea) != 0) {
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, d);
			ProtoWriter.WriteInt32(num2, d);
		}
	while(       false);
	int num3; 
	do
		if ((num3 = c.BuildingMaxDoorCount) != 0) {
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
			ProtoWriter.WriteInt32(num3, d);
		}
	while(       false);
	int num4; 
	do
		if ((num4 = c.BuildingMaxWindowSize) != 0) {
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
			ProtoWriter.WriteInt32(num4, d);
		}
	while(       false);
	int num5; 
	do
		if ((num5 = c.BuildingMinBuildingArea) != 0) {
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, d);
			ProtoWriter.WriteInt32(num5, d);
		}
	while(       false);
	int num6; 
	do
		if ((num6 = c.BuildingMinDoorCount) != 0) {
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, d);
			ProtoWriter.WriteInt32(num6, d);
		}
	while(       false);
	// Floats are compared with 0f, so -0f counts as zero and is skipped, while NaN is not equal to
	// 0f and is written. Field 7 as Fixed32 gives tag 0x3D ((7 << 3) | 5), and 1.0f then follows
	// as bytes 00 00 80 3F.
	float num7; 
	do
		if ((num7 = c.BuildingMinRoomSizeFactor) != 0f) {
			ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num7, d);
		}
	while(       false);
	int num8; 
	do
		if ((num8 = c.BuildingMinRoomVolume) != 0) {
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, d);
			ProtoWriter.WriteInt32(num8, d);
		}
	while(       false);
	float num9; 
	do
		if ((num9 = c.BuildingPredefinedHousesFrequency) != 0f) {
			ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num9, d);
		}
	while(       false);
	float num10; 
	do
		if ((num10 = c.BuildingRoomSplitVariation) != 0f) {
			ProtoWriter.WriteFieldHeader(10, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num10, d);
		}
	while(       false);
	int num11; 
	do
		if ((num11 = c.BuildingSpacing) != 0) {
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, d);
			ProtoWriter.WriteInt32(num11, d);
		}
	while(       false);
	int num12; 
	do
		if ((num12 = c.BuildingWindowPerWallCount) != 0) {
			ProtoWriter.WriteFieldHeader(12, WireType.Variant, d);
			ProtoWriter.WriteInt32(num12, d);
		}
	while(       false);
	float num13; 
	do
		if ((num13 = c.CustomChunkFrequency) != 0f) {
			ProtoWriter.WriteFieldHeader(13, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num13, d);
		}
	while(       false);
	// Bools are written only when true, so false never reaches the wire. A true field 14 is the
	// tag 0x70 followed by 0x01.
	bool num14; 
	do
		if ((num14 = c.DebugDontGenerateThickWalls)) {
			ProtoWriter.WriteFieldHeader(14, WireType.Variant, d);
			ProtoWriter.WriteBoolean(num14, d);
		}
	while(       false);
	bool num15; 
	do
		if ((num15 = c.DebugDontRemoveDoors)) {
			ProtoWriter.WriteFieldHeader(15, WireType.Variant, d);
			ProtoWriter.WriteBoolean(num15, d);
		}
	while(       false);
	bool num16; 
	// From field 16 on, the tag no longer fits in one byte: (16 << 3) | 0 = 128 encodes as the
	// varint 0x80 0x01.
	do
		if ((num16 = c.DebugNoEndians)) {
			ProtoWriter.WriteFieldHeader(16, WireType.Variant, d);
			ProtoWriter.WriteBoolean(num16, d);
		}
	while(       false);
	bool num17; 
	do
		if ((num17 = c.DebugNoRooms)) {
			ProtoWriter.WriteFieldHeader(17, WireType.Variant, d);
			ProtoWriter.WriteBoolean(num17, d);
		}
	while(       false);
	bool num18; 
	do
		if ((num18 = c.DebugSingleBuilding)) {
			ProtoWriter.WriteFieldHeader(18, WireType.Variant, d);
			ProtoWriter.WriteBoolean(num18, d);
		}
	while(       false);
	bool num19; 
	do
		if ((num19 = c.DebugSinglePage)) {
			ProtoWriter.WriteFieldHeader(19, WireType.Variant, d);
			ProtoWriter.WriteBoolean(num19, d);
		}
	while(       false);
	// Strings are skipped only when null. Field 20 with WireType.String has tag value (20 << 3) |
	// 2 = 162, encoded as 0xA2 0x01, and is followed by the length and the UTF-8 bytes.
	string text; 
	do
		if ((text = c.DebugTestChunk) != null) {
			ProtoWriter.WriteFieldHeader(20, WireType.String, d);
			ProtoWriter.WriteString(text, d);
		}
	while(       false);
	float num20; 
	do
		if ((num20 = c.GardenSqureFrequency) != 0f) {
			ProtoWriter.WriteFieldHeader(21, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num20, d);
		}
	while(       false);
	int num21; 
	do
		if ((num21 = c.HouseBlockMinSize) != 0) {
			ProtoWriter.WriteFieldHeader(22, WireType.Variant, d);
			ProtoWriter.WriteInt32(num21, d);
		}
	while(       false);
	int num22; 
	do
		if ((num22 = c.HouseBlockSpacing) != 0) {
			ProtoWriter.WriteFieldHeader(23, WireType.Variant, d);
			ProtoWriter.WriteInt32(num22, d);
		}
	while(       false);
	float num23; 
	do
		if ((num23 = c.IndoorStructureProbabilty) != 0f) {
			ProtoWriter.WriteFieldHeader(24, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num23, d);
		}
	while(       false);
	int num24; 
	do
		if ((num24 = c.MaxCustomChunkWhitespace) != 0) {
			ProtoWriter.WriteFieldHeader(25, WireType.Variant, d);
			ProtoWriter.WriteInt32(num24, d);
		}
	while(       false);
	int num25; 
	do
		if ((num25 = c.MaxPageSize) != 0) {
			ProtoWriter.WriteFieldHeader(26, WireType.Variant, d);
			ProtoWriter.WriteInt32(num25, d);
		}
	while(       false);
	int num26; 
	do
		if ((num26 = c.MaxPowerupPerPage) != 0) {
			ProtoWriter.WriteFieldHeader(27, WireType.Variant, d);
			ProtoWriter.WriteInt32(num26, d);
		}
	while(       false);
	float num27; 
	do
		if ((num27 = c.MaxStructuresPerPageVolume) != 0f) {
			ProtoWriter.WriteFieldHeader(28, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num27, d);
		}
	while(       false);
	float num28; 
	do
		if ((num28 = c.OutdoorStructureProbabilty) != 0f) {
			ProtoWriter.WriteFieldHeader(29, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num28, d);
		}
	while(       false);
	int num29; 
	do
		if ((num29 = c.PageHeight) != 0) {
			ProtoWriter.WriteFieldHeader(30, WireType.Variant, d);
			ProtoWriter.WriteInt32(num29, d);
		}
	while(       false);
	int num30; 
	do
		if ((num30 = c.PageWidth) != 0) {
			ProtoWriter.WriteFieldHeader(31, WireType.Variant, d);
			ProtoWriter.WriteInt32(num30, d);
		}
	while(       false);
	float num31; 
	do
		if ((num31 = c.PowerupFrequency) != 0f) {
			ProtoWriter.WriteFieldHeader(32, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num31, d);
		}
	while(       false);
	float num32; 
	do
		if ((num32 = c.PowerupMinDistance) != 0f) {
			ProtoWriter.WriteFieldHeader(33, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num32, d);
		}
	while(       false);
	int num33; 
	do
		if ((num33 = c.RoadPavementSize) != 0) {
			ProtoWriter.WriteFieldHeader(34, WireType.Variant, d);
			ProtoWriter.WriteInt32(num33, d);
		}
	while(       false);
	int num34; 
	do
		if ((num34 = c.RoadSize) != 0) {
			ProtoWriter.WriteFieldHeader(35, WireType.Variant, d);
			ProtoWriter.WriteInt32(num34, d);
		}
	while(       false);
	// Seed follows the same null rule as field 20. PowerupAmount, field 37, is written after it,
	// which keeps the output in ascending field order.
	string text2; 
	do
		if ((text2 = c.Seed) != null) {
			ProtoWriter.WriteFieldHeader(36, WireType.String, d);
			ProtoWriter.WriteString(text2, d);
		}
	while(       false);
	float num35; 
	do
		if ((num35 = c.PowerupAmount) != 0f) {
			ProtoWriter.WriteFieldHeader(37, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num35, d);
		}
	while(       false);
}
/// <summary>
/// Fills c, or a new instance when c is null, and returns it. When the caller passes an existing
/// object, the read is a merge: only fields present on the wire are overwritten. Example:
/// c.PageWidth is 64 and the stream carries only field 30 = 48, so the result has PageHeight 48 and
/// PageWidth still 64.
/// </summary>
private static Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings ReadLevelGeneratorSettings(Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings c,ProtoReader d){
	int i;
	// ReadFieldHeader yields the next field number, and zero or less ends the loop at the end of
	// this message. A field number seen twice is simply assigned twice, so the last value wins:
	// field 35 read as 4 and then 6 leaves RoadSize at 6.
	while ((i = d.ReadFieldHeader()) > 0)
		switch (i)
		{
		case 1:
			// Each case creates the object on first need and registers it with d through
			// ProtoReader.NoteObject before assigning. The guard is repeated in every case because
			// any field may arrive first.
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingExtraDoorPerWallCount = d.ReadInt32();
			break;
		case 2:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingMaxBuildingArea = d.ReadInt32();
			break;
		case 3:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingMaxDoorCount = d.ReadInt32();
			break;
		case 4:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingMaxWindowSize = d.ReadInt32();
			break;
		case 5:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingMinBuildingArea = d.ReadInt32();
			break;
		case 6:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingMinDoorCount = d.ReadInt32();
			break;
		case 7:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			// The read call matches the writer's encoding: float fields were written as Fixed32,
			// so they are read with ReadSingle, while int fields use ReadInt32.
			c.BuildingMinRoomSizeFactor = d.ReadSingle();
			break;
		case 8:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingMinRoomVolume = d.ReadInt32();
			break;
		case 9:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingPredefinedHousesFrequency = d.ReadSingle();
			break;
		case 10:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingRoomSplitVariation = d.ReadSingle();
			break;
		case 11:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingSpacing = d.ReadInt32();
			break;
		case 12:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.BuildingWindowPerWallCount = d.ReadInt32();
			break;
		case 13:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.CustomChunkFrequency = d.ReadSingle();
			break;
		case 14:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.DebugDontGenerateThickWalls = d.ReadBoolean();
			break;
		case 15:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.DebugDontRemoveDoors = d.ReadBoolean();
			break;
		case 16:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.DebugNoEndians = d.ReadBoolean();
			break;
		case 17:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.DebugNoRooms = d.ReadBoolean();
			break;
		case 18:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.DebugSingleBuilding = d.ReadBoolean();
			break;
		case 19:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.DebugSinglePage = d.ReadBoolean();
			break;
		case 20:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			// A null result from ReadString keeps DebugTestChunk's current value instead of
			// overwriting it with null.
			c.DebugTestChunk = d.ReadString() ?? c.DebugTestChunk;
			break;
		case 21:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.GardenSqureFrequency = d.ReadSingle();
			break;
		case 22:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.HouseBlockMinSize = d.ReadInt32();
			break;
		case 23:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.HouseBlockSpacing = d.ReadInt32();
			break;
		case 24:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.IndoorStructureProbabilty = d.ReadSingle();
			break;
		case 25:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.MaxCustomChunkWhitespace = d.ReadInt32();
			break;
		case 26:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.MaxPageSize = d.ReadInt32();
			break;
		case 27:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.MaxPowerupPerPage = d.ReadInt32();
			break;
		case 28:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.MaxStructuresPerPageVolume = d.ReadSingle();
			break;
		case 29:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.OutdoorStructureProbabilty = d.ReadSingle();
			break;
		case 30:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.PageHeight = d.ReadInt32();
			break;
		case 31:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.PageWidth = d.ReadInt32();
			break;
		case 32:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.PowerupFrequency = d.ReadSingle();
			break;
		case 33:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.PowerupMinDistance = d.ReadSingle();
			break;
		case 34:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.RoadPavementSize = d.ReadInt32();
			break;
		case 35:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.RoadSize = d.ReadInt32();
			break;
		case 36:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			// Seed uses the same rule as DebugTestChunk: a null read leaves the existing seed in
			// place.
			c.Seed = d.ReadString() ?? c.Seed;
			break;
		case 37:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			c.PowerupAmount = d.ReadSingle();
			break;
		// A field number outside 1 to 37 still creates the object and is then consumed with
		// SkipField. Reading then continues with the next header instead of assigning anything.
		default:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
			d.SkipField();
			break;
		}
	// An empty message never enters the switch, but this guard still creates and registers an
	// instance. The method therefore returns non-null even for zero bytes of input.
	if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeneratorSettings(), d);
	return c;
}
/// <summary>
/// Writes the five geometry floats as Fixed32 fields 1 to 5, each omitted when it equals 0f. Every
/// tag fits in one byte: TileHeight is (1 &lt;&lt; 3) | 5 = 0x0D and PowerupRadius is (5 &lt;&lt;
/// 3) | 5 = 0x2D. Each non-zero property therefore costs five bytes.
/// </summary>
private static void WriteLevelGeometrySettings(Apocalypse.NetClient.Models.Settings.LevelGeometrySettings c, ProtoWriter d){
// This is the same exact-type check as in WriteLevelGeneratorSettings, and a null c again throws
// at GetType.
if(c.GetType()!=typeof(global::Apocalypse.NetClient.Models.Settings.LevelGeometrySettings))ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Settings.LevelGeometrySettings),c.GetType());
	float num; 
	do
		if ((num = c.TileHeight) != 0f) {
			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num, d);
		}
	while(       false);
	float num2; 
	do
		if ((num2 = c.TileSize) != 0f) {
			ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num2, d);
		}
	while(       false);
	float num3; 
	do
		if ((num3 = c.InsideWallThickness) != 0f) {
			ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num3, d);
		}
	while(       false);
	float num4; 
	do
		if ((num4 = c.OutsideWallThickness) != 0f) {
			ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num4, d);
		}
	while(       false);
	float num5; 
	do
		if ((num5 = c.PowerupRadius) != 0f) {
			ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(num5, d);
		}
	while(       false);
}
/// <summary>
/// Mirrors WriteLevelGeometrySettings with the same merge rule. Reading only field 2 = 1.5 into an
/// object whose TileHeight is 2 yields TileSize 1.5 and TileHeight still 2.
/// </summary>
private static Apocalypse.NetClient.Models.Settings.LevelGeometrySettings ReadLevelGeometrySettings(Apocalypse.NetClient.Models.Settings.LevelGeometrySettings c,ProtoReader d){
	int i;
	// The loop ends when ReadFieldHeader returns zero or less. A repeated field number overwrites
	// the earlier value.
	while ((i = d.ReadFieldHeader()) > 0)
		switch (i)
		{
		case 1:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
			c.TileHeight = d.ReadSingle();
			break;
		case 2:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
			c.TileSize = d.ReadSingle();
			break;
		case 3:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
			c.InsideWallThickness = d.ReadSingle();
			break;
		case 4:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
			c.OutsideWallThickness = d.ReadSingle();
			break;
		case 5:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
			c.PowerupRadius = d.ReadSingle();
			break;
		// Field numbers other than 1 to 5 are skipped with SkipField after the object is created,
		// so they leave no trace on the result.
		default:
			if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
			d.SkipField();
			break;
		}
	// This guard guarantees a non-null return for an empty message, registering the new instance
	// with d just as the cases do.
	if (c == null) ProtoReader.NoteObject(c = new Apocalypse.NetClient.Models.Settings.LevelGeometrySettings(), d);
	return c;
}
}
