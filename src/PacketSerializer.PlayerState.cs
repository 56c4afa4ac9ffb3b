/*
 * Converts a player's state tree to and from protobuf wire format with protobuf-net's low-level
 * ProtoReader and ProtoWriter. A PlayerState holds resources, an inventory and modifications;
 * modifications hold units, units hold entities, and entities hold slots. Each Write method emits
 * its fields in field-number order and calls the Write method of each nested message between
 * StartSubItem and EndSubItem. Each Read method loops over field headers, creates its target only
 * when it needs one, merges nested messages into existing values and appends repeated fields to
 * any array already present. Every StartSubItem token must be closed by EndSubItem on the same
 * reader or writer before the next sibling field is handled.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;
using ProtoBuf;
using Apocalypse.Services.Network;


	///<summary>A stand-alone serialization model for protobuf-net</summary>
	public sealed partial class PacketSerializer : TypeModel {
				/// <summary>
				/// Reads entity fields until the current message ends. If c is non-null, the stream
				/// is merged into it: scalars are overwritten and slots are appended. The result is
				/// never null.
				/// </summary>
				private static ModifiableEntity ReadModifiableEntity(ModifiableEntity c, ProtoBuf.ProtoReader d) {
						int num;
						// ReadFieldHeader returns 0 at the end of the current sub-message or
						// stream, which stops the loop, so a message with no fields falls straight
						// through to the final creation step.
						while((num = d.ReadFieldHeader()) > 0) {
							string s;
							switch (num)
							{
								case 1:
									// The instance is created on the first field of any kind and
									// registered with the reader, so the fields that follow always
									// have a target.
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableEntity(), d); }
									s = d.ReadString();
									// A null string leaves the existing EntityId unchanged instead
									// of clearing it.
									if(s != null) {c.EntityId = s;}

									continue;
								case 2:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableEntity(), d); }
									// When the field appears more than once, the last value read
									// wins.
									c.UpgradeLevel = d.ReadInt32();

									continue;
								case 3:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableEntity(), d); }
									// Slots already on the entity are kept, and the items read
									// here are added after them.
									var  s0 = c.Slots;
									{
										Apocalypse.Services.Network.SlotInEntity[] v;
										var newV = new List<Apocalypse.Services.Network.SlotInEntity>();
										
										// Records the number of the header just read so that the
										// loop below takes only consecutive items with that same
										// number.
										int field = d.FieldNumber;
										// Each element is read into a fresh SlotInEntity inside
										// its own sub-item frame. TryReadFieldHeader consumes the
										// next header only if its number matches, and otherwise
										// leaves it for the outer while loop.
										do { ProtoBuf.SubItemToken tok = ProtoBuf.ProtoReader.StartSubItem(d); var item = ReadSlotInEntity(null, d); ProtoBuf.ProtoReader.EndSubItem(tok, d); newV.Add(item); } while (d.TryReadFieldHeader(field));
										
										// Worked case: two existing slots plus three slots read
										// gives a new array of 5, with the old two at indexes 0
										// and 1 and the new three at 2 to 4. Items of field 3
										// split by another field arrive in two batches, and each
										// batch appends again.
										var oldV=s0;var oldCount=(oldV==null)?0:oldV.Length;
										v=new Apocalypse.Services.Network.SlotInEntity[oldCount + newV.Count];
										if(oldCount != 0) {oldV.CopyTo(v, 0);}
										newV.CopyTo(v, oldCount);
										s0 = v;
									}
									if(s0 != null) {c.Slots = s0;}
									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableEntity(), d); }
									// Unknown field numbers are skipped, so newer senders can add
									// fields without breaking this reader. Even then an instance
									// is created.
									d.SkipField(); break;
								
							}
						}
						// Covers an empty message, where no case ran, so the caller always gets an
						// object back.
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableEntity(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes UnitId as field 1 and each entity as a
									/// length-delimited field 2. c must be non-null, because
									/// GetType is called on it first.
									/// </summary>
									private static void WriteModifiableUnit(Apocalypse.Services.Network.ModifiableUnit c, ProtoBuf.ProtoWriter d) {
						// Only the exact ModifiableUnit type is accepted. A derived instance makes
						// ThrowUnexpectedSubtype raise an error instead of being written as the
						// base type.
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.ModifiableUnit))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ModifiableUnit), ((object)c).GetType());
						}
						string s = c.UnitId;
						// A null UnitId writes nothing, and reading the message back leaves UnitId
						// at whatever the constructor set.
						if(s != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);ProtoBuf.ProtoWriter.WriteString(s, d);}
						{
						var list = c.ModifiableEntities;
						if(list != null)
						{
						foreach (var item in list)
						{
						// Null entries in the array are dropped, so an array of 3 with one null
						// reads back as an array of 2.
						if(item != null)
						{ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, d);
						// StartSubItem and EndSubItem frame the nested entity as a length-prefixed
						// message, matching the header written just before with WireType.String.
						Apocalypse.Services.Network.ModifiableEntity subItemT0 = (Apocalypse.Services.Network.ModifiableEntity)item;var tok = ProtoBuf.ProtoWriter.StartSubItem(subItemT0, d);
						WriteModifiableEntity(subItemT0, d); ProtoBuf.ProtoWriter.EndSubItem(tok, d);
						}
						}
						}
						}
					}
					/// <summary>
					/// Mirrors WriteModifiableUnit: field 1 sets UnitId, and each run of field 2
					/// items is appended to ModifiableEntities. It returns a non-null unit.
					/// </summary>
					private static ModifiableUnit ReadModifiableUnit(ModifiableUnit c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableUnit(), d); }
									string s = d.ReadString();
									if(s != null) {c.UnitId = s;}

									continue;
								case 2:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableUnit(), d); }
									var  s0 = c.ModifiableEntities;
									{
										Apocalypse.Services.Network.ModifiableEntity[] v;
										var newV = new List<Apocalypse.Services.Network.ModifiableEntity>();
										
										int field = d.FieldNumber;
										// Each element goes through ReadModifiableEntity with
										// null, so every array entry is a new entity and nothing
										// is merged into an existing element.
										do { ProtoBuf.SubItemToken tok = ProtoBuf.ProtoReader.StartSubItem(d); var item = ReadModifiableEntity(null, d); ProtoBuf.ProtoReader.EndSubItem(tok, d); newV.Add(item); } while (d.TryReadFieldHeader(field));
										
										// Existing entities stay first and new ones follow. For
										// example, 1 old entity plus 2 read gives an array of
										// length 3.
										var oldV=s0;var oldCount=(oldV==null)?0:oldV.Length;
										v=new Apocalypse.Services.Network.ModifiableEntity[oldCount + newV.Count];
										if(oldCount != 0) {oldV.CopyTo(v, 0);}
										newV.CopyTo(v, oldCount);
										s0 = v;
									}
									if(s0 != null) {c.ModifiableEntities = s0;}
									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableUnit(), d); }
									d.SkipField(); break;
								
							}
						}
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiableUnit(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes Id as field 1 and Level as a varint field 2.
									/// </summary>
									private static void WriteModificationReference(Apocalypse.Services.Network.ModificationReference c, ProtoBuf.ProtoWriter d) {
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.ModificationReference))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ModificationReference), ((object)c).GetType());
						}
						string s = c.Id;
						if(s != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);ProtoBuf.ProtoWriter.WriteString(s, d);}
						int i2 = c.Level;
						// A Level of 0 is not written. A reader therefore never sees field 2 for 0
						// and keeps its own default.
						if(i2 != /* 0 */ default(int)) {ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, d);ProtoBuf.ProtoWriter.WriteInt32(i2, d); }
					}
					/// <summary>
					/// Fills Id and Level from fields 1 and 2, skips any other field, and always
					/// returns an instance.
					/// </summary>
					private static ModificationReference ReadModificationReference(ModificationReference c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModificationReference(), d); }
									// ReadString consumes the length-delimited payload of field 1.
									string s = d.ReadString();
									if(s != null) {c.Id = s;}

									continue;
								case 2:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModificationReference(), d); }
									// Level is replaced each time field 2 appears.
									c.Level = d.ReadInt32();

									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModificationReference(), d); }
									d.SkipField(); break;
								
							}
						}
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModificationReference(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes EntityId (field 1), a non-zero UpgradeLevel (field 2)
									/// and each non-null modificator as a length-delimited field 3.
									/// </summary>
									private static void WriteModifiedEntity(Apocalypse.Services.Network.ModifiedEntity c, ProtoBuf.ProtoWriter d) {
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.ModifiedEntity))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.ModifiedEntity), ((object)c).GetType());
						}
						string s = c.EntityId;
						if(s != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);ProtoBuf.ProtoWriter.WriteString(s, d);}
						int i2 = c.UpgradeLevel;
						if(i2 != /* 0 */ default(int)) {ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, d);ProtoBuf.ProtoWriter.WriteInt32(i2, d); }
						
						{
						var list = c.Modificators;
						if(list != null)
						{
						foreach (var item in list)
						{
						if(item != null)
						{ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, d);
						Apocalypse.Services.Network.ModificatorItem subItemT0 = (Apocalypse.Services.Network.ModificatorItem)item;var tok = ProtoBuf.ProtoWriter.StartSubItem(subItemT0, d);
						// Modificators are written through WriteATransportObject rather than a
						// writer for their own type, and ReadModifiedEntity reads them back
						// through ReadATransportObject to match.
						WriteATransportObject(subItemT0, d); ProtoBuf.ProtoWriter.EndSubItem(tok, d);
						}
						}
						}
						}
					}
					/// <summary>
					/// Reads the same three fields as ReadModifiableEntity, but field 3 fills
					/// Modificators instead of Slots.
					/// </summary>
					private static ModifiedEntity ReadModifiedEntity(ModifiedEntity c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							string s;
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiedEntity(), d); }
									s = d.ReadString();
									if(s != null) {c.EntityId = s;}

									continue;
								case 2:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiedEntity(), d); }
									c.UpgradeLevel = d.ReadInt32();

									continue;
								case 3:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiedEntity(), d); }
									var  s0 = c.Modificators;
									{
										Apocalypse.Services.Network.ModificatorItem[] v;
										var newV = new List<Apocalypse.Services.Network.ModificatorItem>();
										
										int field = d.FieldNumber;
										// The result of ReadATransportObject is cast to
										// ModificatorItem. An object of any other type in field 3
										// makes the cast throw InvalidCastException.
										do { ProtoBuf.SubItemToken tok = ProtoBuf.ProtoReader.StartSubItem(d); var item = (Apocalypse.Services.Network.ModificatorItem)ReadATransportObject(null, d); ProtoBuf.ProtoReader.EndSubItem(tok, d); newV.Add(item); } while (d.TryReadFieldHeader(field));
										
										// Appends the newly read modificators after any already on
										// the entity, as the other repeated fields do.
										var oldV=s0;var oldCount=(oldV==null)?0:oldV.Length;
										v=new Apocalypse.Services.Network.ModificatorItem[oldCount + newV.Count];
										if(oldCount != 0) {oldV.CopyTo(v, 0);}
										newV.CopyTo(v, oldCount);
										s0 = v;
									}
									if(s0 != null) {c.Modificators = s0;}
									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiedEntity(), d); }
									d.SkipField(); break;
								
							}
						}
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.ModifiedEntity(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes the enum as field 1 with a varint value chosen by
									/// member name, so the wire numbers 0 to 13 stay fixed even if
									/// the enum's underlying values change.
									/// </summary>
									private static void WriteParameterType(Apocalypse.Services.Network.ParameterType c, ProtoBuf.ProtoWriter d) {
						// The header is written before the switch, so a value that falls to the
						// default case has already emitted a field header.
						ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);
						switch (c)
						{
						    // Hitpoints maps to 0 and each following member to the next number, up
						    // to DodgeChance at 13. ReadParameterType uses the same table in
						    // reverse.
						    case Apocalypse.Services.Network.ParameterType.Hitpoints: ProtoBuf.ProtoWriter.WriteInt32(0, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponDamage: ProtoBuf.ProtoWriter.WriteInt32(1, d); break;
						    case Apocalypse.Services.Network.ParameterType.Shield: ProtoBuf.ProtoWriter.WriteInt32(2, d); break;
						    case Apocalypse.Services.Network.ParameterType.DamageReduction: ProtoBuf.ProtoWriter.WriteInt32(3, d); break;
						    case Apocalypse.Services.Network.ParameterType.Speed: ProtoBuf.ProtoWriter.WriteInt32(4, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponReloadTicks: ProtoBuf.ProtoWriter.WriteInt32(5, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponAttackRange: ProtoBuf.ProtoWriter.WriteInt32(6, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponAttackCooldownTicks: ProtoBuf.ProtoWriter.WriteInt32(7, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponClipSize: ProtoBuf.ProtoWriter.WriteInt32(8, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponBulletCountInFireQueue: ProtoBuf.ProtoWriter.WriteInt32(9, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponTimeoutBetweenFireQueues: ProtoBuf.ProtoWriter.WriteInt32(10, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponCritChance: ProtoBuf.ProtoWriter.WriteInt32(11, d); break;
						    case Apocalypse.Services.Network.ParameterType.WeaponCritMultiplier: ProtoBuf.ProtoWriter.WriteInt32(12, d); break;
						    case Apocalypse.Services.Network.ParameterType.DodgeChance: ProtoBuf.ProtoWriter.WriteInt32(13, d); break;
						    // A value with no named case, such as a cast integer, is reported
						    // through ThrowEnumException instead of being written.
						    default: ProtoBuf.ProtoWriter.ThrowEnumException(d, c); break;
						}
										}
					/// <summary>
					/// Reads a varint and maps it back to a member with the same table
					/// WriteParameterType uses. The c argument is not used.
					/// </summary>
					private static ParameterType ReadParameterType(ParameterType c, ProtoBuf.ProtoReader d) {
						 // Starts at the enum's default value, which is returned only if
						 // ThrowEnumException does not throw.
						 Apocalypse.Services.Network.ParameterType r = default(Apocalypse.Services.Network.ParameterType);
						// Only the value is read here, so the caller must already have consumed
						// the field header.
						int value = d.ReadInt32();
						switch (value)
						{
						    case 0:
						        r = Apocalypse.Services.Network.ParameterType.Hitpoints;
						        break;
						    case 1:
						        r = Apocalypse.Services.Network.ParameterType.WeaponDamage;
						        break;
						    case 2:
						        r = Apocalypse.Services.Network.ParameterType.Shield;
						        break;
						    case 3:
						        r = Apocalypse.Services.Network.ParameterType.DamageReduction;
						        break;
						    case 4:
						        r = Apocalypse.Services.Network.ParameterType.Speed;
						        break;
						    case 5:
						        r = Apocalypse.Services.Network.ParameterType.WeaponReloadTicks;
						        break;
						    case 6:
						        r = Apocalypse.Services.Network.ParameterType.WeaponAttackRange;
						        break;
						    case 7:
						        r = Apocalypse.Services.Network.ParameterType.WeaponAttackCooldownTicks;
						        break;
						    case 8:
						        r = Apocalypse.Services.Network.ParameterType.WeaponClipSize;
						        break;
						    case 9:
						        r = Apocalypse.Services.Network.ParameterType.WeaponBulletCountInFireQueue;
						        break;
						    case 10:
						        r = Apocalypse.Services.Network.ParameterType.WeaponTimeoutBetweenFireQueues;
						        break;
						    case 11:
						        r = Apocalypse.Services.Network.ParameterType.WeaponCritChance;
						        break;
						    case 12:
						        r = Apocalypse.Services.Network.ParameterType.WeaponCritMultiplier;
						        break;
						    case 13:
						        r = Apocalypse.Services.Network.ParameterType.DodgeChance;
						        break;
						// Any number outside 0 to 13 goes to ThrowEnumException with the raw
						// value.
						default: d.ThrowEnumException(typeof(Apocalypse.Services.Network.ParameterType), value); break;
						}
						return r;
					}
					
					/// <summary>
					/// Writes each non-null unit as a length-delimited field 1. A null
					/// ModifiableUnits array writes an empty message.
					/// </summary>
					private static void WritePlayerModifications(Apocalypse.Services.Network.PlayerModifications c, ProtoBuf.ProtoWriter d) {
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.PlayerModifications))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PlayerModifications), ((object)c).GetType());
						}
						{
						var list = c.ModifiableUnits;
						if(list != null)
						{
						foreach (var item in list)
						{
						if(item != null)
						{ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);
						Apocalypse.Services.Network.ModifiableUnit subItemT0 = (Apocalypse.Services.Network.ModifiableUnit)item;var tok = ProtoBuf.ProtoWriter.StartSubItem(subItemT0, d);
						WriteModifiableUnit(subItemT0, d); ProtoBuf.ProtoWriter.EndSubItem(tok, d);
						}
						}
						}
						}
					}
					/// <summary>
					/// Reads every field 1 item into a new ModifiableUnit and appends it to any
					/// ModifiableUnits already present. Other fields are skipped.
					/// </summary>
					private static PlayerModifications ReadPlayerModifications(PlayerModifications c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerModifications(), d); }
									var  s0 = c.ModifiableUnits;
									{
										Apocalypse.Services.Network.ModifiableUnit[] v;
										var newV = new List<Apocalypse.Services.Network.ModifiableUnit>();
										
										int field = d.FieldNumber;
										// Consecutive field 1 items are collected in one pass, and
										// each is framed by its own token.
										do { ProtoBuf.SubItemToken tok = ProtoBuf.ProtoReader.StartSubItem(d); var item = ReadModifiableUnit(null, d); ProtoBuf.ProtoReader.EndSubItem(tok, d); newV.Add(item); } while (d.TryReadFieldHeader(field));
										
										// With no existing array, oldCount is 0, so the result
										// holds only the units just read.
										var oldV=s0;var oldCount=(oldV==null)?0:oldV.Length;
										v=new Apocalypse.Services.Network.ModifiableUnit[oldCount + newV.Count];
										if(oldCount != 0) {oldV.CopyTo(v, 0);}
										newV.CopyTo(v, oldCount);
										s0 = v;
									}
									if(s0 != null) {c.ModifiableUnits = s0;}
									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerModifications(), d); }
									d.SkipField(); break;
								
							}
						}
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerModifications(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes Spares as field 1 and Banks as field 2, both as
									/// varints.
									/// </summary>
									private static void WritePlayerResources(Apocalypse.Services.Network.PlayerResources c, ProtoBuf.ProtoWriter d) {
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.PlayerResources))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PlayerResources), ((object)c).GetType());
						}
						int i1 = c.Spares;
						// Zero values are left out, so a resources object with both counts at 0
						// encodes as an empty message.
						if(i1 != /* 0 */ default(int)) {ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, d);ProtoBuf.ProtoWriter.WriteInt32(i1, d); }
						int i2 = c.Banks;
						if(i2 != /* 0 */ default(int)) {ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, d);ProtoBuf.ProtoWriter.WriteInt32(i2, d); }
					}
					/// <summary>
					/// Reads Spares and Banks, and leaves a field at its current value when it does
					/// not appear.
					/// </summary>
					private static PlayerResources ReadPlayerResources(PlayerResources c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerResources(), d); }
									// ReadInt32 reads a varint. Negative values encoded by
									// WriteInt32 decode back to the same int.
									c.Spares = d.ReadInt32();

									continue;
								case 2:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerResources(), d); }
									c.Banks = d.ReadInt32();

									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerResources(), d); }
									d.SkipField(); break;
								
							}
						}
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerResources(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes the three nested parts as fields 1 to 3, each as a
									/// length-delimited sub-message. Null parts are left out.
									/// </summary>
									private static void WritePlayerState(Apocalypse.Services.Network.PlayerState c, ProtoBuf.ProtoWriter d) {
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.PlayerState))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.PlayerState), ((object)c).GetType());
						}
						{
						var value = c.PlayerResources;
						// The header has to come before StartSubItem so that the writer can record
						// the length of the nested resources message.
						if(value != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d); ProtoBuf.SubItemToken tok =  ProtoBuf.ProtoWriter.StartSubItem(value, d); WritePlayerResources(value, d); ProtoBuf.ProtoWriter.EndSubItem(tok, d);}
						}
						{
						var value = c.Inventory;
						// WriteInventory handles the inventory body, and the framing here is the
						// same as for the other two parts.
						if(value != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, d); ProtoBuf.SubItemToken tok =  ProtoBuf.ProtoWriter.StartSubItem(value, d); WriteInventory(value, d); ProtoBuf.ProtoWriter.EndSubItem(tok, d);}
						}
						{
						var value = c.PlayerModifications;
						if(value != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, d); ProtoBuf.SubItemToken tok =  ProtoBuf.ProtoWriter.StartSubItem(value, d); WritePlayerModifications(value, d); ProtoBuf.ProtoWriter.EndSubItem(tok, d);}
						}
					}
					/// <summary>
					/// Reads the three nested parts. Each part that is already set on c is passed
					/// to its reader, so new fields merge into the existing object instead of
					/// replacing it.
					/// </summary>
					private static PlayerState ReadPlayerState(PlayerState c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							// One token variable serves all cases, because each case opens and
							// closes its sub-item before the next header is read.
							ProtoBuf.SubItemToken tok;
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerState(), d); }
									// Passing the current PlayerResources lets ReadPlayerResources
									// update only the fields present in the stream. For example,
									// an incoming Banks value leaves the old Spares in place.
									var  s0 = c.PlayerResources;
									tok = ProtoBuf.ProtoReader.StartSubItem(d);
									s0 = ReadPlayerResources(s0, d);
									// EndSubItem must follow the nested read so the reader moves
									// past the sub-message before the next header of the outer
									// loop.
									ProtoBuf.ProtoReader.EndSubItem(tok, d);

									if(s0 != null) {c.PlayerResources = s0;}
									continue;
								case 2:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerState(), d); }
									var  s1 = c.Inventory;
									tok = ProtoBuf.ProtoReader.StartSubItem(d);
									// Inventory is merged the same way through ReadInventory.
									s1 = ReadInventory(s1, d);
									ProtoBuf.ProtoReader.EndSubItem(tok, d);

									if(s1 != null) {c.Inventory = s1;}
									continue;
								case 3:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerState(), d); }
									var  s2 = c.PlayerModifications;
									tok = ProtoBuf.ProtoReader.StartSubItem(d);
									// Merging here means units read again are appended to the
									// existing ModifiableUnits array.
									s2 = ReadPlayerModifications(s2, d);
									ProtoBuf.ProtoReader.EndSubItem(tok, d);

									if(s2 != null) {c.PlayerModifications = s2;}
									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerState(), d); }
									d.SkipField(); break;
								
							}
						}
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.PlayerState(), d); }
						
						return c;
					}
					
									/// <summary>
									/// Writes ModificatorId as field 1. The message is empty when
									/// the id is null.
									/// </summary>
									private static void WriteSlotInEntity(Apocalypse.Services.Network.SlotInEntity c, ProtoBuf.ProtoWriter d) {
						if(((object)c).GetType()!= typeof(Apocalypse.Services.Network.SlotInEntity))
						{
						TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.SlotInEntity), ((object)c).GetType());
						}
						string s = c.ModificatorId;
						if(s != null) {ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, d);ProtoBuf.ProtoWriter.WriteString(s, d);}
					}
					/// <summary>
					/// Reads ModificatorId from field 1, skips any other field, and returns a slot
					/// even when the message is empty.
					/// </summary>
					private static SlotInEntity ReadSlotInEntity(SlotInEntity c, ProtoBuf.ProtoReader d) {
						int num;
						while((num = d.ReadFieldHeader()) > 0) {
							switch (num)
							{
								case 1:
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.SlotInEntity(), d); }
									string s = d.ReadString();
									if(s != null) {c.ModificatorId = s;}

									continue;
								default :
									if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.SlotInEntity(), d); }
									d.SkipField(); break;
								
							}
						}
						// Needed when a slot sub-message has zero length: the loop never runs, and
						// ReadModifiableEntity still gets a non-null element to add.
						if (c == null) { ProtoBuf.ProtoReader.NoteObject(c = new Apocalypse.Services.Network.SlotInEntity(), d); }
						
						return c;
					}
					
	}
