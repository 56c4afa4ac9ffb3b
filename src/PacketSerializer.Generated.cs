/*
 * Encodes and decodes game network messages and model objects in the protocol buffer wire format
 * through protobuf-net's ProtoWriter and ProtoReader, with one static Write/Read pair per type.
 * Writers emit only non-default numbers and non-null strings and objects, each behind a field
 * header, and wrap nested objects between StartSubItem and EndSubItem so they go out as
 * length-prefixed sub-messages. Inheritance is carried by nesting: a base writer first writes the
 * most-derived part as a sub-message under a field from 100 to 104, and that writer may recurse
 * further down before the base writes its own fields. Readers loop over field headers until the
 * current message ends, create the object on the first field they meet, switch to a subtype
 * instance when a subtype field arrives, and skip unknown fields. Each reader takes an existing
 * instance or null to fill and returns the object it ends with, which callers must keep in place
 * of the one passed in.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Messages.Game;
using Apocalypse.Services.Network;

public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// Writes the three fields of a FindGameRequest in field-number order; null or zero members are
	/// omitted entirely, so they cost no bytes on the wire.
	/// </summary>
	private static void WriteFindGameRequest(global::Apocalypse.NetClient.Api.Game.FindGameRequest c, global::ProtoBuf.ProtoWriter d) {
		// Only the exact FindGameRequest type is accepted here; any derived runtime type throws,
		// because this writer knows no subtype fields and would silently drop its data.
		if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Game.FindGameRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Game.FindGameRequest), c.GetType());
		uint f;
		f = c.MessageId;
		// Zero is the default and is skipped. For MessageId 5 the bytes are the header 0x08 (field
		// 1 shifted left by three, wire type 0 for varint) followed by 0x05.
		if (f != default(uint)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteUInt32(f, d);
		}
		global::Apocalypse.Services.Network.BattlePlayerData g;
		g = c.PlayerData;
		if (g != null) {
			// Field 2 with wire type String (length-delimited) gives the header byte 0x12; the
			// player data follows as a length-prefixed sub-message.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, d);
			// The token returned here must be handed to EndSubItem after the nested write, so the
			// writer can fill in the sub-message length; nested calls must close in reverse order
			// of opening.
			global::ProtoBuf.SubItemToken e = global::ProtoBuf.ProtoWriter.StartSubItem(g, d);
			WriteBattlePlayerData(g, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
		}
		string h;
		h = c.GameMode;
		if (h != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.ProtoWriter.WriteString(h, d);
		}
	}
	/// <summary>
	/// Fills c, or a new FindGameRequest when c is null, from the fields of the current message and
	/// returns it; the caller must use the returned object, since a null input is replaced.
	/// </summary>
	private static global::Apocalypse.NetClient.Api.Game.FindGameRequest ReadFindGameRequest(global::Apocalypse.NetClient.Api.Game.FindGameRequest c, global::ProtoBuf.ProtoReader d) {
		int e;
		// ReadFieldHeader returns zero or less once the current message or sub-item ends, which
		// stops the loop; every handled case continues to the next header.
		while ((e = d.ReadFieldHeader()) > 0) {
			switch (e) {
				case 1:
					// The object is created lazily on the first field so that an input of null
					// still gets an instance, and NoteObject registers it with the reader before
					// any nested data refers to it.
					if (c == null) {
						global::Apocalypse.NetClient.Api.Game.FindGameRequest i = new global::Apocalypse.NetClient.Api.Game.FindGameRequest();
							global::ProtoBuf.ProtoReader.NoteObject(i, d);
						c = i;
					}
					uint f;
					f = d.ReadUInt32();
					c.MessageId = f;
					continue;
				case 2:
					if (c == null) {
						global::Apocalypse.NetClient.Api.Game.FindGameRequest j = new global::Apocalypse.NetClient.Api.Game.FindGameRequest();
							global::ProtoBuf.ProtoReader.NoteObject(j, d);
						c = j;
					}
					global::Apocalypse.Services.Network.BattlePlayerData k;
					// The current PlayerData is passed in so the nested reader merges into the
					// existing object instead of always allocating; if it is null the nested
					// reader creates one.
					k = c.PlayerData;
					global::ProtoBuf.SubItemToken g = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.BattlePlayerData l;
					l = ReadBattlePlayerData(k, d);
					global::ProtoBuf.ProtoReader.EndSubItem(g, d);
					global::Apocalypse.Services.Network.BattlePlayerData h;
					h = l;
					// Only a non-null result replaces PlayerData, so an existing value is never
					// cleared by this field.
					if (h != null) {
						c.PlayerData = h;
					}
					continue;
				case 3:
					if (c == null) {
						global::Apocalypse.NetClient.Api.Game.FindGameRequest m = new global::Apocalypse.NetClient.Api.Game.FindGameRequest();
							global::ProtoBuf.ProtoReader.NoteObject(m, d);
						c = m;
					}
					string p;
					p = d.ReadString();
					// The string is assigned only when the read returns a non-null reference,
					// keeping the previous GameMode otherwise.
					if ((object)p != default(string)) {
						c.GameMode = p;
					}
					continue;
			}
			// Unknown field numbers still create the instance before SkipField consumes the
			// field's bytes, so a message containing only unknown fields yields an empty object,
			// not null.
			if (c == null) {
				global::Apocalypse.NetClient.Api.Game.FindGameRequest n = new global::Apocalypse.NetClient.Api.Game.FindGameRequest();
					global::ProtoBuf.ProtoReader.NoteObject(n, d);
				c = n;
			}
			d.SkipField();
		}
		// An empty message, where the loop never runs, still returns a fresh FindGameRequest when
		// none was passed in.
		if (c == null) {
			global::Apocalypse.NetClient.Api.Game.FindGameRequest o = new global::Apocalypse.NetClient.Api.Game.FindGameRequest();
				global::ProtoBuf.ProtoReader.NoteObject(o, d);
			c = o;
		}
		return c;
	}

	/// <summary>
	/// Writes a GameSessionResponse: the request id as a varint under field 1 when non-zero, then
	/// the session state as a sub-message under field 2 when non-null.
	/// </summary>
	private static void WriteGameSessionResponse(global::Apocalypse.NetClient.Api.Game.GameSessionResponse c, global::ProtoBuf.ProtoWriter d) {
		if ((object)c.GetType() != (object)typeof(global::Apocalypse.NetClient.Api.Game.GameSessionResponse)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Api.Game.GameSessionResponse), c.GetType());
		uint f;
		f = c.RequestMessageId;
		if (f != default(uint)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, d);
			global::ProtoBuf.ProtoWriter.WriteUInt32(f, d);
		}
		global::Apocalypse.NetClient.Messages.Game.GameSessionStatePacket g;
		g = c.GameSessionState;
		if (g != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.SubItemToken e = global::ProtoBuf.ProtoWriter.StartSubItem(g, d);
			// The state object is written through the ATransportObject writer, which accepts the
			// packet; any subtype dispatch for it happens inside that writer.
			WriteATransportObject(g, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
		}
	}
	/// <summary>
	/// Mirrors WriteGameSessionResponse, filling c or a lazily created instance and returning it;
	/// fields beyond 1 and 2 are skipped.
	/// </summary>
	private static global::Apocalypse.NetClient.Api.Game.GameSessionResponse ReadGameSessionResponse(global::Apocalypse.NetClient.Api.Game.GameSessionResponse c, global::ProtoBuf.ProtoReader d) {
		int e;
		while ((e = d.ReadFieldHeader()) > 0) {
			switch (e) {
				case 1:
					if (c == null) {
						global::Apocalypse.NetClient.Api.Game.GameSessionResponse i = new global::Apocalypse.NetClient.Api.Game.GameSessionResponse();
							global::ProtoBuf.ProtoReader.NoteObject(i, d);
						c = i;
					}
					uint f;
					f = d.ReadUInt32();
					c.RequestMessageId = f;
					continue;
				case 2:
					if (c == null) {
						global::Apocalypse.NetClient.Api.Game.GameSessionResponse j = new global::Apocalypse.NetClient.Api.Game.GameSessionResponse();
							global::ProtoBuf.ProtoReader.NoteObject(j, d);
						c = j;
					}
					global::Apocalypse.NetClient.Messages.Game.GameSessionStatePacket k;
					k = c.GameSessionState;
					global::ProtoBuf.SubItemToken g = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.NetClient.Messages.Game.GameSessionStatePacket l;
					// The nested reader returns its own declared type, and the cast narrows it to
					// GameSessionStatePacket; a result of any other type raises
					// InvalidCastException from the cast.
					l = (global::Apocalypse.NetClient.Messages.Game.GameSessionStatePacket)ReadATransportObject(k, d);
					global::ProtoBuf.ProtoReader.EndSubItem(g, d);
					global::Apocalypse.NetClient.Messages.Game.GameSessionStatePacket h;
					h = l;
					if (h != null) {
						c.GameSessionState = h;
					}
					continue;
			}
			if (c == null) {
				global::Apocalypse.NetClient.Api.Game.GameSessionResponse m = new global::Apocalypse.NetClient.Api.Game.GameSessionResponse();
					global::ProtoBuf.ProtoReader.NoteObject(m, d);
				c = m;
			}
			d.SkipField();
		}
		if (c == null) {
			global::Apocalypse.NetClient.Api.Game.GameSessionResponse n = new global::Apocalypse.NetClient.Api.Game.GameSessionResponse();
				global::ProtoBuf.ProtoReader.NoteObject(n, d);
			c = n;
		}
		return c;
	}

	/// <summary>
	/// Writes a SerializableModelData, first encoding its most-derived part as a sub-message under
	/// one subtype field, then the base fields ConfigId (1) and InstanceId (2) at this level.
	/// </summary>
	private static void WriteSerializableModelData(global::Apocalypse.Services.Network.SerializableModelData c, global::ProtoBuf.ProtoWriter d) {
		global::ProtoBuf.SubItemToken e;
		global::Apocalypse.Services.Network.SimpleSerializableModel f;
		// Subtypes are tested one after another with as-casts; the first match wins and the later
		// checks are skipped, so a type deriving from two of these listed types would be written
		// by the earliest branch.
		if ((c as global::Apocalypse.Services.Network.SimpleSerializableModel != null)) {
			f = (global::Apocalypse.Services.Network.SimpleSerializableModel)c;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, d);
			// Null is passed as the object for subtype sub-items because the subtype part belongs
			// to the same object as the enclosing message, not to a separate one.
			e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteSimpleSerializableModel(f, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
		} else {
			global::Apocalypse.Services.Network.GameEntityData g;
			if ((c as global::Apocalypse.Services.Network.GameEntityData != null)) {
				g = (global::Apocalypse.Services.Network.GameEntityData)c;
				// Field 101 with wire type String needs a two-byte header: 101 shifted left by
				// three plus 2 is 810, encoded as the varint bytes 0xAA 0x06.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, d);
				e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
				WriteGameEntityData(g, d);
				global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
			} else {
				global::Apocalypse.Services.Network.PowerupTransportData h;
				if ((c as global::Apocalypse.Services.Network.PowerupTransportData != null)) {
					h = (global::Apocalypse.Services.Network.PowerupTransportData)c;
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, d);
					e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
					WritePowerupTransportData(h, d);
					global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
				} else {
					global::Apocalypse.Services.Network.WeaponTransportData i;
					if ((c as global::Apocalypse.Services.Network.WeaponTransportData != null)) {
						i = (global::Apocalypse.Services.Network.WeaponTransportData)c;
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, d);
						e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
						WriteWeaponTransportData(i, d);
						global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
					} else {
						global::Apocalypse.Services.Network.SkillTransportData j;
						if ((c as global::Apocalypse.Services.Network.SkillTransportData != null)) {
							j = (global::Apocalypse.Services.Network.SkillTransportData)c;
							global::ProtoBuf.ProtoWriter.WriteFieldHeader(104, global::ProtoBuf.WireType.String, d);
							e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
							WriteSkillTransportData(j, d);
							global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
						} else {
							// Reached only when no listed subtype matched; the object must then be
							// exactly SerializableModelData, or the unexpected subtype is rejected
							// with an exception.
							if ((object)c.GetType() != (object)typeof(global::Apocalypse.Services.Network.SerializableModelData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.SerializableModelData), c.GetType());
						}
					}
				}
			}
		}
		// The base fields follow the subtype block, so on the wire a reader sees the subtype field
		// first and can create the derived object before base values arrive.
		string k;
		k = c.ConfigId;
		if (k != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.ProtoWriter.WriteString(k, d);
		}
		string l;
		l = c.InstanceId;
		if (l != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.ProtoWriter.WriteString(l, d);
		}
	}
	/// <summary>
	/// Reads a SerializableModelData that may in fact be any listed subtype; the object it returns
	/// can be of a more derived type than the one passed in or first created.
	/// </summary>
	private static global::Apocalypse.Services.Network.SerializableModelData ReadSerializableModelData(global::Apocalypse.Services.Network.SerializableModelData c, global::ProtoBuf.ProtoReader d) {
		int e;
		while ((e = d.ReadFieldHeader()) > 0) {
			switch (e) {
				// Fields 1 and 2 create a plain SerializableModelData only when no object exists
				// yet; if a subtype field appeared earlier, c is already the derived object and
				// these values land on it.
				case 1:
					if (c == null) {
						global::Apocalypse.Services.Network.SerializableModelData k = new global::Apocalypse.Services.Network.SerializableModelData();
							global::ProtoBuf.ProtoReader.NoteObject(k, d);
						c = k;
					}
					string f;
					f = d.ReadString();
					if ((object)f != default(string)) {
						c.ConfigId = f;
					}
					continue;
				case 2:
					if (c == null) {
						global::Apocalypse.Services.Network.SerializableModelData l = new global::Apocalypse.Services.Network.SerializableModelData();
							global::ProtoBuf.ProtoReader.NoteObject(l, d);
						c = l;
					}
					f = d.ReadString();
					if ((object)f != default(string)) {
						c.InstanceId = f;
					}
					continue;
				case 100: {
					// An existing object that is not a SimpleSerializableModel cannot be turned
					// into one here, since no instance of that type is created, so
					// ThrowCannotCreateInstance is called.
					if (c != null && !(c as global::Apocalypse.Services.Network.SimpleSerializableModel != null)) {
						global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.Services.Network.SimpleSerializableModel));
						c = (global::Apocalypse.Services.Network.SerializableModelData)global::ProtoBuf.ProtoReader.Merge(d, c, null);
					}
					global::Apocalypse.Services.Network.SimpleSerializableModel m;
					m = (global::Apocalypse.Services.Network.SimpleSerializableModel)c;
					global::ProtoBuf.SubItemToken n = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.SimpleSerializableModel o;
					// When c is null at this point, the nested reader is given null and must
					// produce the instance itself from the inner subtype field.
					o = ReadSimpleSerializableModel(m, d);
					global::ProtoBuf.ProtoReader.EndSubItem(n, d);
					// Whatever the nested reader returned replaces c, which is how a derived
					// object created further down becomes the result of this base reader.
					c = o;
					continue;
				}
				case 101: {
					// An existing object of another type, such as a base instance created by an
					// earlier field 1, is replaced by a new GameEntityData.
					if (c != null && !(c as global::Apocalypse.Services.Network.GameEntityData != null)) {
						global::Apocalypse.Services.Network.GameEntityData ad = new global::Apocalypse.Services.Network.GameEntityData();
						global::ProtoBuf.ProtoReader.NoteObject(ad, d);
						// Merge receives the reader, the old object and the new GameEntityData,
						// and its result becomes c, so the old object's values are carried into
						// the derived instance before the sub-message is read into it.
						c = (global::Apocalypse.Services.Network.SerializableModelData)global::ProtoBuf.ProtoReader.Merge(d, c, ad);
					}
					global::Apocalypse.Services.Network.GameEntityData p;
					// After the branch above, c is either null or already a GameEntityData, so
					// this cast cannot fail; a null c is passed on and the nested reader creates
					// the object.
					p = (global::Apocalypse.Services.Network.GameEntityData)c;
					global::ProtoBuf.SubItemToken q = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.GameEntityData r;
					r = ReadGameEntityData(p, d);
					global::ProtoBuf.ProtoReader.EndSubItem(q, d);
					c = r;
					continue;
				}
				case 102: {
					// Same pattern as field 101: a base object already built is moved into a new
					// PowerupTransportData through Merge before the nested read.
					if (c != null && !(c as global::Apocalypse.Services.Network.PowerupTransportData != null)) {
						global::Apocalypse.Services.Network.PowerupTransportData ae = new global::Apocalypse.Services.Network.PowerupTransportData();
						global::ProtoBuf.ProtoReader.NoteObject(ae, d);
						c = (global::Apocalypse.Services.Network.SerializableModelData)global::ProtoBuf.ProtoReader.Merge(d, c, ae);
					}
					global::Apocalypse.Services.Network.PowerupTransportData s;
					s = (global::Apocalypse.Services.Network.PowerupTransportData)c;
					global::ProtoBuf.SubItemToken t = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.PowerupTransportData u;
					u = ReadPowerupTransportData(s, d);
					global::ProtoBuf.ProtoReader.EndSubItem(t, d);
					c = u;
					continue;
				}
				case 103: {
					// Same pattern for WeaponTransportData under field 103, keeping values read
					// before the subtype field arrived.
					if (c != null && !(c as global::Apocalypse.Services.Network.WeaponTransportData != null)) {
						global::Apocalypse.Services.Network.WeaponTransportData af = new global::Apocalypse.Services.Network.WeaponTransportData();
						global::ProtoBuf.ProtoReader.NoteObject(af, d);
						c = (global::Apocalypse.Services.Network.SerializableModelData)global::ProtoBuf.ProtoReader.Merge(d, c, af);
					}
					global::Apocalypse.Services.Network.WeaponTransportData v;
					v = (global::Apocalypse.Services.Network.WeaponTransportData)c;
					global::ProtoBuf.SubItemToken w = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.WeaponTransportData x;
					x = ReadWeaponTransportData(v, d);
					global::ProtoBuf.ProtoReader.EndSubItem(w, d);
					c = x;
					continue;
				}
				case 104: {
					// Same pattern for SkillTransportData under field 104.
					if (c != null && !(c as global::Apocalypse.Services.Network.SkillTransportData != null)) {
						global::Apocalypse.Services.Network.SkillTransportData ag = new global::Apocalypse.Services.Network.SkillTransportData();
						global::ProtoBuf.ProtoReader.NoteObject(ag, d);
						c = (global::Apocalypse.Services.Network.SerializableModelData)global::ProtoBuf.ProtoReader.Merge(d, c, ag);
					}
					global::Apocalypse.Services.Network.SkillTransportData y;
					y = (global::Apocalypse.Services.Network.SkillTransportData)c;
					global::ProtoBuf.SubItemToken z = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.SkillTransportData aa;
					aa = ReadSkillTransportData(y, d);
					global::ProtoBuf.ProtoReader.EndSubItem(z, d);
					c = aa;
					continue;
				}
			}
			// Unknown fields still force creation of a plain SerializableModelData before
			// SkipField, matching the other readers.
			if (c == null) {
				global::Apocalypse.Services.Network.SerializableModelData ab = new global::Apocalypse.Services.Network.SerializableModelData();
					global::ProtoBuf.ProtoReader.NoteObject(ab, d);
				c = ab;
			}
			d.SkipField();
		}
		if (c == null) {
			global::Apocalypse.Services.Network.SerializableModelData ac = new global::Apocalypse.Services.Network.SerializableModelData();
				global::ProtoBuf.ProtoReader.NoteObject(ac, d);
			c = ac;
		}
		return c;
	}

	/// <summary>
	/// Writes only the subtype part of a SimpleSerializableModel: one sub-message under field 100
	/// to 104 for the matching subtype, and no fields of its own.
	/// </summary>
	private static void WriteSimpleSerializableModel(global::Apocalypse.Services.Network.SimpleSerializableModel c, global::ProtoBuf.ProtoWriter d) {
		global::ProtoBuf.SubItemToken e;
		global::Apocalypse.Services.Network.InventorySlot f;
		// Checks run from InventorySlot to EntityUpgrade in order; only the first matching subtype
		// is written.
		if ((c as global::Apocalypse.Services.Network.InventorySlot != null)) {
			f = (global::Apocalypse.Services.Network.InventorySlot)c;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, d);
			e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteInventorySlot(f, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
		} else {
			global::Apocalypse.Services.Network.Item g;
			if ((c as global::Apocalypse.Services.Network.Item != null)) {
				g = (global::Apocalypse.Services.Network.Item)c;
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, d);
				e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
				WriteItem(g, d);
				global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
			} else {
				global::Apocalypse.Services.Network.Modification h;
				if ((c as global::Apocalypse.Services.Network.Modification != null)) {
					h = (global::Apocalypse.Services.Network.Modification)c;
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, d);
					e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
					WriteModification(h, d);
					global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
				} else {
					global::Apocalypse.Services.Network.Armor i;
					if ((c as global::Apocalypse.Services.Network.Armor != null)) {
						i = (global::Apocalypse.Services.Network.Armor)c;
						global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, d);
						e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
						WriteArmor(i, d);
						global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
					} else {
						global::Apocalypse.Services.Network.EntityUpgrade j;
						if ((c as global::Apocalypse.Services.Network.EntityUpgrade != null)) {
							j = (global::Apocalypse.Services.Network.EntityUpgrade)c;
							global::ProtoBuf.ProtoWriter.WriteFieldHeader(104, global::ProtoBuf.WireType.String, d);
							e = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
							WriteEntityUpgrade(j, d);
							global::ProtoBuf.ProtoWriter.EndSubItem(e, d);
						} else {
							// A plain SimpleSerializableModel passes this check and writes nothing
							// at all, giving an empty sub-message; any other unlisted subtype
							// throws.
							if ((object)c.GetType() != (object)typeof(global::Apocalypse.Services.Network.SimpleSerializableModel)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.SimpleSerializableModel), c.GetType());
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Reads a SimpleSerializableModel by dispatching on its subtype field; it can only return an
	/// object that was passed in or created by one of the subtype cases.
	/// </summary>
	private static global::Apocalypse.Services.Network.SimpleSerializableModel ReadSimpleSerializableModel(global::Apocalypse.Services.Network.SimpleSerializableModel c, global::ProtoBuf.ProtoReader d) {
		int e;
		while ((e = d.ReadFieldHeader()) > 0) {
			switch (e) {
				case 100: {
					// An existing object of a different SimpleSerializableModel subtype is moved
					// into a new InventorySlot via Merge, and the result becomes c.
					if (c != null && !(c as global::Apocalypse.Services.Network.InventorySlot != null)) {
						global::Apocalypse.Services.Network.InventorySlot u = new global::Apocalypse.Services.Network.InventorySlot();
						global::ProtoBuf.ProtoReader.NoteObject(u, d);
						c = (global::Apocalypse.Services.Network.SimpleSerializableModel)global::ProtoBuf.ProtoReader.Merge(d, c, u);
					}
					global::Apocalypse.Services.Network.InventorySlot f;
					f = (global::Apocalypse.Services.Network.InventorySlot)c;
					global::ProtoBuf.SubItemToken g = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.InventorySlot h;
					// A null c flows into the nested reader, which creates the InventorySlot
					// itself, so the first subtype field decides the concrete type.
					h = ReadInventorySlot(f, d);
					global::ProtoBuf.ProtoReader.EndSubItem(g, d);
					c = h;
					continue;
				}
				case 101: {
					// Same replacement for Item under field 101; c then holds an Item, or stays
					// null for the nested reader to fill.
					if (c != null && !(c as global::Apocalypse.Services.Network.Item != null)) {
						global::Apocalypse.Services.Network.Item v = new global::Apocalypse.Services.Network.Item();
						global::ProtoBuf.ProtoReader.NoteObject(v, d);
						c = (global::Apocalypse.Services.Network.SimpleSerializableModel)global::ProtoBuf.ProtoReader.Merge(d, c, v);
					}
					global::Apocalypse.Services.Network.Item i;
					i = (global::Apocalypse.Services.Network.Item)c;
					global::ProtoBuf.SubItemToken j = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.Item k;
					k = ReadItem(i, d);
					global::ProtoBuf.ProtoReader.EndSubItem(j, d);
					c = k;
					continue;
				}
				case 102: {
					// Same replacement for Modification under field 102.
					if (c != null && !(c as global::Apocalypse.Services.Network.Modification != null)) {
						global::Apocalypse.Services.Network.Modification w = new global::Apocalypse.Services.Network.Modification();
						global::ProtoBuf.ProtoReader.NoteObject(w, d);
						c = (global::Apocalypse.Services.Network.SimpleSerializableModel)global::ProtoBuf.ProtoReader.Merge(d, c, w);
					}
					global::Apocalypse.Services.Network.Modification l;
					l = (global::Apocalypse.Services.Network.Modification)c;
					global::ProtoBuf.SubItemToken m = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.Modification n;
					n = ReadModification(l, d);
					global::ProtoBuf.ProtoReader.EndSubItem(m, d);
					c = n;
					continue;
				}
				case 103: {
					// Same replacement for Armor under field 103.
					if (c != null && !(c as global::Apocalypse.Services.Network.Armor != null)) {
						global::Apocalypse.Services.Network.Armor x = new global::Apocalypse.Services.Network.Armor();
						global::ProtoBuf.ProtoReader.NoteObject(x, d);
						c = (global::Apocalypse.Services.Network.SimpleSerializableModel)global::ProtoBuf.ProtoReader.Merge(d, c, x);
					}
					global::Apocalypse.Services.Network.Armor o;
					o = (global::Apocalypse.Services.Network.Armor)c;
					global::ProtoBuf.SubItemToken p = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.Armor q;
					q = ReadArmor(o, d);
					global::ProtoBuf.ProtoReader.EndSubItem(p, d);
					c = q;
					continue;
				}
				case 104: {
					// Same replacement for EntityUpgrade under field 104.
					if (c != null && !(c as global::Apocalypse.Services.Network.EntityUpgrade != null)) {
						global::Apocalypse.Services.Network.EntityUpgrade y = new global::Apocalypse.Services.Network.EntityUpgrade();
						global::ProtoBuf.ProtoReader.NoteObject(y, d);
						c = (global::Apocalypse.Services.Network.SimpleSerializableModel)global::ProtoBuf.ProtoReader.Merge(d, c, y);
					}
					global::Apocalypse.Services.Network.EntityUpgrade r;
					r = (global::Apocalypse.Services.Network.EntityUpgrade)c;
					global::ProtoBuf.SubItemToken s = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.EntityUpgrade t;
					t = ReadEntityUpgrade(r, d);
					global::ProtoBuf.ProtoReader.EndSubItem(s, d);
					c = t;
					continue;
				}
			}
			// An unknown field arriving before any subtype field leaves no object to attach it to,
			// and this type is not created directly, so ThrowCannotCreateInstance is called.
			if (c == null) {
				global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.Services.Network.SimpleSerializableModel));
				c = null;
			}
			d.SkipField();
		}
		// A message with no subtype field at all, such as the empty one written for a plain
		// SimpleSerializableModel, also ends here when no instance was passed in.
		if (c == null) {
			global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.Services.Network.SimpleSerializableModel));
			c = null;
		}
		return c;
	}

	/// <summary>
	/// Writes an InventorySlot's ItemId under field 1 when it is not null; the exact-type check
	/// rejects any subclass.
	/// </summary>
	private static void WriteInventorySlot(global::Apocalypse.Services.Network.InventorySlot c, global::ProtoBuf.ProtoWriter d) {
		if ((object)c.GetType() != (object)typeof(global::Apocalypse.Services.Network.InventorySlot)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.InventorySlot), c.GetType());
		string e;
		e = c.ItemId;
		if (e != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.ProtoWriter.WriteString(e, d);
		}
	}
	/// <summary>
	/// Fills c or a lazily created InventorySlot with ItemId and skips every other field; an empty
	/// sub-message still returns a new instance.
	/// </summary>
	private static global::Apocalypse.Services.Network.InventorySlot ReadInventorySlot(global::Apocalypse.Services.Network.InventorySlot c, global::ProtoBuf.ProtoReader d) {
		int e;
		while ((e = d.ReadFieldHeader()) > 0) {
			switch (e) {
				case 1:
					if (c == null) {
						global::Apocalypse.Services.Network.InventorySlot f = new global::Apocalypse.Services.Network.InventorySlot();
							global::ProtoBuf.ProtoReader.NoteObject(f, d);
						c = f;
					}
					string g;
					g = d.ReadString();
					// A read string only overwrites ItemId when it is a non-null reference, so an
					// existing value survives otherwise.
					if ((object)g != default(string)) {
						c.ItemId = g;
					}
					continue;
			}
			if (c == null) {
				global::Apocalypse.Services.Network.InventorySlot h = new global::Apocalypse.Services.Network.InventorySlot();
					global::ProtoBuf.ProtoReader.NoteObject(h, d);
				c = h;
			}
			d.SkipField();
		}
		if (c == null) {
			global::Apocalypse.Services.Network.InventorySlot i = new global::Apocalypse.Services.Network.InventorySlot();
				global::ProtoBuf.ProtoReader.NoteObject(i, d);
			c = i;
		}
		return c;
	}

	/// <summary>
	/// Writes the subtype part of an Item: a ModificatorItem goes out as a sub-message under field
	/// 100, while a plain Item writes no fields.
	/// </summary>
	private static void WriteItem(global::Apocalypse.Services.Network.Item c, global::ProtoBuf.ProtoWriter d) {
		global::Apocalypse.Services.Network.ModificatorItem e;
		if ((c as global::Apocalypse.Services.Network.ModificatorItem != null)) {
			e = (global::Apocalypse.Services.Network.ModificatorItem)c;
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, d);
			global::ProtoBuf.SubItemToken f = global::ProtoBuf.ProtoWriter.StartSubItem(null, d);
			WriteModificatorItem(e, d);
			global::ProtoBuf.ProtoWriter.EndSubItem(f, d);
		} else {
			// Any other runtime type deriving from Item is rejected, since this writer has no
			// field number for it.
			if ((object)c.GetType() != (object)typeof(global::Apocalypse.Services.Network.Item)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.Item), c.GetType());
		}
	}
	/// <summary>
	/// Reads an Item, switching to a ModificatorItem when field 100 appears; otherwise a plain Item
	/// is created lazily.
	/// </summary>
	private static global::Apocalypse.Services.Network.Item ReadItem(global::Apocalypse.Services.Network.Item c, global::ProtoBuf.ProtoReader d) {
		int e;
		while ((e = d.ReadFieldHeader()) > 0) {
			switch (e) {
				case 100: {
					// A plain Item created earlier, for example by an unknown field, is moved into
					// a new ModificatorItem through Merge before the nested read.
					if (c != null && !(c as global::Apocalypse.Services.Network.ModificatorItem != null)) {
						global::Apocalypse.Services.Network.ModificatorItem k = new global::Apocalypse.Services.Network.ModificatorItem();
						global::ProtoBuf.ProtoReader.NoteObject(k, d);
						c = (global::Apocalypse.Services.Network.Item)global::ProtoBuf.ProtoReader.Merge(d, c, k);
					}
					global::Apocalypse.Services.Network.ModificatorItem f;
					f = (global::Apocalypse.Services.Network.ModificatorItem)c;
					global::ProtoBuf.SubItemToken g = global::ProtoBuf.ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.ModificatorItem h;
					h = ReadModificatorItem(f, d);
					global::ProtoBuf.ProtoReader.EndSubItem(g, d);
					// The nested reader's result replaces c, so the caller receives the
					// ModificatorItem and not the plain Item it may have passed in.
					c = h;
					continue;
				}
			}
			// Unknown fields create a plain Item before being skipped, so the result is never
			// null.
			if (c == null) {
				global::Apocalypse.Services.Network.Item i = new global::Apocalypse.Services.Network.Item();
					global::ProtoBuf.ProtoReader.NoteObject(i, d);
				c = i;
			}
			d.SkipField();
		}
		if (c == null) {
			global::Apocalypse.Services.Network.Item j = new global::Apocalypse.Services.Network.Item();
				global::ProtoBuf.ProtoReader.NoteObject(j, d);
			c = j;
		}
		return c;
	}

	/// <summary>
	/// Writes the Modifications array of a ModificatorItem as a repeated field 1, one
	/// length-delimited sub-message per element, with no packing.
	/// </summary>
	private static void WriteModificatorItem(global::Apocalypse.Services.Network.ModificatorItem c, global::ProtoBuf.ProtoWriter d) {
		if ((object)c.GetType() != (object)typeof(global::Apocalypse.Services.Network.ModificatorItem)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.ModificatorItem), c.GetType());
		global::Apocalypse.Services.Network.ModificationReference[] f;
		f = c.Modifications;
		if (f != null) {
			// A null array writes nothing. Elements are written in array order, each with its own
			// field header.
			foreach (global::Apocalypse.Services.Network.ModificationReference g2 in f) {
				// Null elements are dropped: an array of three where the middle entry is null
				// produces two field-1 entries, so a reader sees two elements.
				if (g2 != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, d);
					// The element itself is passed to StartSubItem here, unlike the subtype
					// wrappers above, because each reference is a separate object.
					global::ProtoBuf.SubItemToken g = global::ProtoBuf.ProtoWriter.StartSubItem(g2, d);
					WriteModificationReference(g2, d);
					global::ProtoBuf.ProtoWriter.EndSubItem(g, d);
				}
			}
		}
	}
}
