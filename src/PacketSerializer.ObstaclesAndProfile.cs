/*
 * Reads obstacle data, writes game-mode data, and both reads and writes destroyable-geometry and
 * player-profile data in protobuf-net wire format, as part of a TypeModel subclass. Each Write
 * method first checks that the object is exactly the expected type, then emits fields in ascending
 * field-number order and leaves out any value equal to its default (0, false, null or Guid.Empty).
 * Each Read method loops over field headers until the reader reports the end of the current
 * message or sub-item. It creates the target object lazily, registers it with NoteObject, and
 * merges into an instance passed in instead of replacing it. Nested messages are framed by
 * StartSubItem/EndSubItem pairs, which must stay balanced for the reader and writer to know where
 * each sub-message ends.
 */
using Apocalypse.NetClient.Models.Data;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;


public sealed partial class PacketSerializer : TypeModel
{
	
	
	/// <summary>
	/// Fills an ObstacleTransportData from the reader, merging into c when c is non-null; otherwise
	/// it builds a new one. A field that appears more than once overwrites scalars with the later
	/// value, while field 12 appends to the existing array. Fields 1 through 12 are recognised, and
	/// every other field number is skipped so that newer senders can add fields without breaking
	/// this reader.
	/// </summary>
	private static global::Apocalypse.Services.Network.ObstacleTransportData ReadObstacleTransportData(global::Apocalypse.Services.Network.ObstacleTransportData c, ProtoReader d)
	{
		int num;
		// ReadFieldHeader returns 0 at the end of the message or the enclosing sub-item, so the
		// loop reads exactly one message's fields. Field 1 (Active) is handled in the outer else
		// branch at the bottom.
		while ((num = d.ReadFieldHeader()) > 0)
		{
			if (num != 1)
			{
				if (num == 2)
				{
					// The instance is created only once the first field arrives, and NoteObject
					// registers it with the reader straight away, before any nested read can run.
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData, d);
						c = obstacleTransportData;
					}
					string buffProvider = d.ReadString();
					// A null string result is not assigned, so the current BuffProvider value
					// stays as it was.
					if (buffProvider != null)
					{
						c.BuffProvider = buffProvider;
					}
				}
				else if (num == 3)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData2 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData2, d);
						c = obstacleTransportData2;
					}
					string instanceId = d.ReadString();
					if (instanceId != null)
					{
						c.InstanceId = instanceId;
					}
				}
				else if (num == 4)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData3 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData3, d);
						c = obstacleTransportData3;
					}
					// Floats travel as Fixed32, so Cost always takes four bytes on the wire,
					// whatever its value.
					float cost = d.ReadSingle();
					c.Cost = cost;
				}
				else if (num == 5)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData4 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData4, d);
						c = obstacleTransportData4;
					}
					// The current Destroyable value is passed into the nested read so that a
					// partial sub-message updates it rather than replacing it. The result is cast
					// back, and a cast failure throws.
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData = c.Destroyable;
					// The token from StartSubItem must go to the matching EndSubItem. Skipping
					// that call would leave the reader positioned inside the sub-message, and the
					// outer loop would then misread the following bytes.
					SubItemToken token = ProtoReader.StartSubItem(d);
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData2 = (global::Apocalypse.Services.Network.DestroyableGeometryTransportData)ReadATransportObject(destroyableGeometryTransportData, d);
					ProtoReader.EndSubItem(token, d);
					destroyableGeometryTransportData = destroyableGeometryTransportData2;
					if (destroyableGeometryTransportData != null)
					{
						c.Destroyable = destroyableGeometryTransportData;
					}
				}
				else if (num == 6)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData5 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData5, d);
						c = obstacleTransportData5;
					}
					int flags = d.ReadInt32();
					c.Flags = flags;
				}
				else if (num == 7)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData6 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData6, d);
						c = obstacleTransportData6;
					}
					// RectMin and RectMax (fields 7 and 8) each merge into their existing Float3
					// in the same way as Destroyable.
					global::Apocalypse.NetClient.Models.Data.Float3 rectMin = c.RectMin;
					SubItemToken token = ProtoReader.StartSubItem(d);
					global::Apocalypse.NetClient.Models.Data.Float3 float2 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(rectMin, d);
					ProtoReader.EndSubItem(token, d);
					rectMin = float2;
					if (rectMin != null)
					{
						c.RectMin = rectMin;
					}
				}
				else if (num == 8)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData7 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData7, d);
						c = obstacleTransportData7;
					}
					global::Apocalypse.NetClient.Models.Data.Float3 rectMax = c.RectMax;
					SubItemToken token = ProtoReader.StartSubItem(d);
					global::Apocalypse.NetClient.Models.Data.Float3 float3 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(rectMax, d);
					ProtoReader.EndSubItem(token, d);
					rectMax = float3;
					if (rectMax != null)
					{
						c.RectMax = rectMax;
					}
				}
				else if (num == 9)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData8 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData8, d);
						c = obstacleTransportData8;
					}
					// HalfDurability is read as a Fixed32 float, like Cost.
					float halfDurability = d.ReadSingle();
					c.HalfDurability = halfDurability;
				}
				else if (num == 10)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData9 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData9, d);
						c = obstacleTransportData9;
					}
					string casterCollider = d.ReadString();
					if (casterCollider != null)
					{
						c.CasterCollider = casterCollider;
					}
				}
				else if (num == 11)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData10 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData10, d);
						c = obstacleTransportData10;
					}
					// Booleans arrive as varints and are assigned directly, so a false on the wire
					// does overwrite a true that is already held.
					bool isViewBlocker = d.ReadBoolean();
					c.IsViewBlocker = isViewBlocker;
				}
				else if (num == 12)
				{
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData11 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData11, d);
						c = obstacleTransportData11;
					}
					// HpClamps accepts both encodings of a repeated float: one packed,
					// length-delimited block, or separate Fixed32 entries that each carry field
					// number 12.
					float[] hpClamps = c.HpClamps;
					float[] array;
					List<float> list = new List<float>();
					// A length-delimited wire type means the packed form. HasSubValue keeps
					// reading four-byte floats until the packed block is used up.
					if (d.WireType == WireType.String)
					{
						SubItemToken token = ProtoReader.StartSubItem(d);
						while (ProtoReader.HasSubValue(WireType.Fixed32, d))
						{
							list.Add(d.ReadSingle());
						}
						ProtoReader.EndSubItem(token, d);
					}
					else
					{
						// num is reused to hold the field number, here 12, so that
						// TryReadFieldHeader only consumes further headers with that same number.
						// The first header with a different number is left for the outer loop to
						// read.
						num = d.FieldNumber;
						do
						{
							list.Add(d.ReadSingle());
						}
						while (d.TryReadFieldHeader(num));
					}
					// The new values are appended after any existing array. For example, an
					// existing [0.25] plus a packed [0.5, 0.75] gives a new length-3 array [0.25,
					// 0.5, 0.75]. A null existing array counts as length 0.
					float[] array2 = hpClamps;
					int num2;
					if (hpClamps == null)
					{
						num2 = 0;
					}
					else
					{
						num2 = array2.Length;
					}
					num = num2;
					array = new float[num2 + list.Count];
					if (num != 0)
					{
						hpClamps.CopyTo(array, 0);
					}
					list.CopyTo(array, num);
					if (array != null)
					{
						c.HpClamps = array;
					}
				}
				else
				{
					// Unknown field numbers still cause the instance to be created before
					// SkipField moves past the value using its wire type.
					if (c == null)
					{
						global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData12 = new global::Apocalypse.Services.Network.ObstacleTransportData();
						ProtoReader.NoteObject(obstacleTransportData12, d);
						c = obstacleTransportData12;
					}
					d.SkipField();
				}
			}
			else
			{
				// Field 1 reads Active as a varint boolean.
				if (c == null)
				{
					global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData13 = new global::Apocalypse.Services.Network.ObstacleTransportData();
					ProtoReader.NoteObject(obstacleTransportData13, d);
					c = obstacleTransportData13;
				}
				bool active = d.ReadBoolean();
				c.Active = active;
			}
		}
		// A message with no fields at all, or only unknown ones, still returns a fresh default
		// instance rather than null.
		if (c == null)
		{
			global::Apocalypse.Services.Network.ObstacleTransportData obstacleTransportData14 = new global::Apocalypse.Services.Network.ObstacleTransportData();
			ProtoReader.NoteObject(obstacleTransportData14, d);
			c = obstacleTransportData14;
		}
		return c;
	}

	
	/// <summary>
	/// Writes DestroyableGeometryTransportData fields 1 to 8, skipping defaults. Because
	/// c.GetType() is called first, c must be non-null.
	/// </summary>
	private static void WriteDestroyableGeometryTransportData(global::Apocalypse.Services.Network.DestroyableGeometryTransportData c, ProtoWriter d)
	{
		// The exact-type comparison rejects subclasses as well as unrelated types, so a derived
		// object cannot be written silently as its base type with its extra data lost.
		if (c.GetType() != typeof(global::Apocalypse.Services.Network.DestroyableGeometryTransportData))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.Services.Network.DestroyableGeometryTransportData), c.GetType());
		}
		float armor = c.Armor;
		// Zero is left out, and a reader then keeps its default. Since -0f equals 0f, negative
		// zero is also left out, whereas NaN compares unequal to zero and is written.
		if (armor != 0f)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(armor, d);
		}
		global::Apocalypse.NetClient.Models.Data.Float3 centerPosition = c.CenterPosition;
		SubItemToken token;
		// Float3 sub-messages are written only when non-null. Each one is framed as a
		// length-delimited field, with WriteATransportObject producing the body between
		// StartSubItem and EndSubItem.
		if (centerPosition != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, d);
			token = ProtoWriter.StartSubItem(centerPosition, d);
			WriteATransportObject(centerPosition, d);
			ProtoWriter.EndSubItem(token, d);
		}
		float damageReduction = c.DamageReduction;
		if (damageReduction != 0f)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(damageReduction, d);
		}
		float durability = c.Durability;
		if (durability != 0f)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(durability, d);
		}
		float health = c.Health;
		if (health != 0f)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, d);
			ProtoWriter.WriteSingle(health, d);
		}
		bool isDamaged = c.IsDamaged;
		// Only true is written. A false IsDamaged produces no bytes, so a reader that merges into
		// an existing object keeps whatever value that object already had.
		if (isDamaged)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, d);
			ProtoWriter.WriteBoolean(isDamaged, d);
		}
		global::Apocalypse.NetClient.Models.Data.Float3 worldRectMin = c.WorldRectMin;
		if (worldRectMin != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, d);
			token = ProtoWriter.StartSubItem(worldRectMin, d);
			WriteATransportObject(worldRectMin, d);
			ProtoWriter.EndSubItem(token, d);
		}
		global::Apocalypse.NetClient.Models.Data.Float3 worldRectMax = c.WorldRectMax;
		if (worldRectMax != null)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.String, d);
			token = ProtoWriter.StartSubItem(worldRectMax, d);
			WriteATransportObject(worldRectMax, d);
			ProtoWriter.EndSubItem(token, d);
		}
	}
	
	/// <summary>
	/// Reads the eight DestroyableGeometryTransportData fields back, using the same numbers and
	/// wire types as the writer above, and skips any other field.
	/// </summary>
	private static global::Apocalypse.Services.Network.DestroyableGeometryTransportData ReadDestroyableGeometryTransportData(global::Apocalypse.Services.Network.DestroyableGeometryTransportData c, ProtoReader d)
	{
		int num;
		while ((num = d.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData, d);
					c = destroyableGeometryTransportData;
				}
				float armor = d.ReadSingle();
				c.Armor = armor;
			}
			else if (num == 2)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData2 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData2, d);
					c = destroyableGeometryTransportData2;
				}
				// The existing CenterPosition is handed to the nested read so that its values can
				// be merged. The property is reassigned only when the result is non-null.
				global::Apocalypse.NetClient.Models.Data.Float3 centerPosition = c.CenterPosition;
				SubItemToken token = ProtoReader.StartSubItem(d);
				global::Apocalypse.NetClient.Models.Data.Float3 float2 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(centerPosition, d);
				ProtoReader.EndSubItem(token, d);
				centerPosition = float2;
				if (centerPosition != null)
				{
					c.CenterPosition = centerPosition;
				}
			}
			else if (num == 3)
			{
				// Fields 3, 4 and 5 are plain Fixed32 floats that overwrite the current value each
				// time they appear.
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData3 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData3, d);
					c = destroyableGeometryTransportData3;
				}
				float damageReduction = d.ReadSingle();
				c.DamageReduction = damageReduction;
			}
			else if (num == 4)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData4 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData4, d);
					c = destroyableGeometryTransportData4;
				}
				float durability = d.ReadSingle();
				c.Durability = durability;
			}
			else if (num == 5)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData5 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData5, d);
					c = destroyableGeometryTransportData5;
				}
				float health = d.ReadSingle();
				c.Health = health;
			}
			else if (num == 6)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData6 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData6, d);
					c = destroyableGeometryTransportData6;
				}
				// The varint boolean overwrites IsDamaged, so an explicit false on the wire clears
				// a true.
				bool isDamaged = d.ReadBoolean();
				c.IsDamaged = isDamaged;
			}
			else if (num == 7)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData7 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData7, d);
					c = destroyableGeometryTransportData7;
				}
				// WorldRectMin and WorldRectMax (fields 7 and 8) follow the same
				// merge-into-existing pattern as CenterPosition.
				global::Apocalypse.NetClient.Models.Data.Float3 worldRectMin = c.WorldRectMin;
				SubItemToken token = ProtoReader.StartSubItem(d);
				global::Apocalypse.NetClient.Models.Data.Float3 float3 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(worldRectMin, d);
				ProtoReader.EndSubItem(token, d);
				worldRectMin = float3;
				if (worldRectMin != null)
				{
					c.WorldRectMin = worldRectMin;
				}
			}
			else if (num == 8)
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData8 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData8, d);
					c = destroyableGeometryTransportData8;
				}
				global::Apocalypse.NetClient.Models.Data.Float3 worldRectMax = c.WorldRectMax;
				SubItemToken token = ProtoReader.StartSubItem(d);
				global::Apocalypse.NetClient.Models.Data.Float3 float3 = (global::Apocalypse.NetClient.Models.Data.Float3)ReadATransportObject(worldRectMax, d);
				ProtoReader.EndSubItem(token, d);
				worldRectMax = float3;
				if (worldRectMax != null)
				{
					c.WorldRectMax = worldRectMax;
				}
			}
			else
			{
				if (c == null)
				{
					global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData9 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
					ProtoReader.NoteObject(destroyableGeometryTransportData9, d);
					c = destroyableGeometryTransportData9;
				}
				d.SkipField();
			}
		}
		if (c == null)
		{
			global::Apocalypse.Services.Network.DestroyableGeometryTransportData destroyableGeometryTransportData10 = new global::Apocalypse.Services.Network.DestroyableGeometryTransportData();
			ProtoReader.NoteObject(destroyableGeometryTransportData10, d);
			c = destroyableGeometryTransportData10;
		}
		return c;
	}
	
	
	
	/// <summary>
	/// Writes a PlayerProfile using field numbers 1 to 7 and 10 to 15. Numbers 8 and 9 are never
	/// written here.
	/// </summary>
	private static void WritePlayerProfile(global::Apocalypse.NetClient.Models.Game.PlayerProfile c, ProtoWriter d)
	{
		if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Game.PlayerProfile))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Game.PlayerProfile), c.GetType());
		}
		Guid id = c.Id;
		// A Guid is written with BclHelpers in length-delimited form. Guid.Empty is treated as the
		// default and left out, so a reader keeps its own Id.
		if (id != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, d);
			BclHelpers.WriteGuid(id, d);
		}
		// Each string is written only when non-null. An empty string is still written, as a
		// zero-length value.
		string name = c.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, d);
			ProtoWriter.WriteString(name, d);
		}
		string googlePlayToken = c.GooglePlayToken;
		if (googlePlayToken != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, d);
			ProtoWriter.WriteString(googlePlayToken, d);
		}
		string appleGameCenterToken = c.AppleGameCenterToken;
		if (appleGameCenterToken != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, d);
			ProtoWriter.WriteString(appleGameCenterToken, d);
		}
		Guid accessToken = c.AccessToken;
		if (accessToken != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, d);
			BclHelpers.WriteGuid(accessToken, d);
		}
		bool isBot = c.IsBot;
		if (isBot)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, d);
			ProtoWriter.WriteBoolean(isBot, d);
		}
		List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken> pushTokens = c.PushTokens;
		List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken> list;
		SubItemToken token;
		// Each push token becomes its own field-7 sub-message, in list order. An empty list writes
		// nothing, which the reader cannot tell apart from a null list.
		if (pushTokens != null)
		{
			list = pushTokens;
			using (List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					global::Apocalypse.NetClient.Models.Game.PlayerPushToken playerPushToken = enumerator.Current;
					ProtoWriter.WriteFieldHeader(7, WireType.String, d);
					token = ProtoWriter.StartSubItem(playerPushToken, d);
					WritePlayerPushToken(playerPushToken, d);
					ProtoWriter.EndSubItem(token, d);
				}
			}
		}
		// The field numbers jump from 7 to 10 here, and ReadPlayerProfile skips 8 and 9 as
		// unknown.
		string platform = c.Platform;
		if (platform != null)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.String, d);
			ProtoWriter.WriteString(platform, d);
		}
		string clientVersion = c.ClientVersion;
		if (clientVersion != null)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.String, d);
			ProtoWriter.WriteString(clientVersion, d);
		}
		// TempError is written as a nested message through WriteClientNotSupportedError, and only
		// when it is non-null.
		global::Apocalypse.NetClient.Models.Game.ClientNotSupportedError tempError = c.TempError;
		if (tempError != null)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.String, d);
			token = ProtoWriter.StartSubItem(tempError, d);
			WriteClientNotSupportedError(tempError, d);
			ProtoWriter.EndSubItem(token, d);
		}
		List<string> features = c.Features;
		// Features are written unpacked, one field-13 string per entry, which matches the
		// TryReadFieldHeader loop in ReadPlayerProfile.
		if (features != null)
		{
			List<string> list2 = features;
			using (List<string>.Enumerator enumerator2 = list2.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					string text = enumerator2.Current;
					ProtoWriter.WriteFieldHeader(13, WireType.String, d);
					ProtoWriter.WriteString(text, d);
				}
			}
		}
		// Score is a varint. A zero score is left out, and a negative score still goes through
		// WriteInt32.
		int score = c.Score;
		if (score != 0)
		{
			ProtoWriter.WriteFieldHeader(14, WireType.Variant, d);
			ProtoWriter.WriteInt32(score, d);
		}
		string avatarUrl = c.AvatarUrl;
		if (avatarUrl != null)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.String, d);
			ProtoWriter.WriteString(avatarUrl, d);
		}
	}
	
	/// <summary>
	/// Reads a PlayerProfile, merging into c when it is given. Repeated fields 7 and 13 add to the
	/// lists already present rather than replacing them.
	/// </summary>
	private static global::Apocalypse.NetClient.Models.Game.PlayerProfile ReadPlayerProfile(global::Apocalypse.NetClient.Models.Game.PlayerProfile c, ProtoReader d)
	{
		int num;
		while ((num = d.ReadFieldHeader()) > 0)
		{
			if (num == 1)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile, d);
					c = playerProfile;
				}
				// BclHelpers.ReadGuid reads the same length-delimited layout that WriteGuid
				// produces.
				Guid id = BclHelpers.ReadGuid(d);
				c.Id = id;
			}
			else if (num == 2)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile2 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile2, d);
					c = playerProfile2;
				}
				string name = d.ReadString();
				if (name != null)
				{
					c.Name = name;
				}
			}
			else if (num == 3)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile3 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile3, d);
					c = playerProfile3;
				}
				string googlePlayToken = d.ReadString();
				if (googlePlayToken != null)
				{
					c.GooglePlayToken = googlePlayToken;
				}
			}
			else if (num == 4)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile4 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile4, d);
					c = playerProfile4;
				}
				string appleGameCenterToken = d.ReadString();
				if (appleGameCenterToken != null)
				{
					c.AppleGameCenterToken = appleGameCenterToken;
				}
			}
			else if (num == 5)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile5 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile5, d);
					c = playerProfile5;
				}
				Guid accessToken = BclHelpers.ReadGuid(d);
				c.AccessToken = accessToken;
			}
			else if (num == 6)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile6 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile6, d);
					c = playerProfile6;
				}
				bool isBot = d.ReadBoolean();
				c.IsBot = isBot;
			}
			else if (num == 7)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile7 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile7, d);
					c = playerProfile7;
				}
				// The original list reference is kept in list so the code can tell afterwards
				// whether it created a new list or added to the existing one.
				List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken> pushTokens = c.PushTokens;
				List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken> list = pushTokens;
				if (pushTokens == null)
				{
					pushTokens = new List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken>();
				}
				num = d.FieldNumber;
				// Each push token is read into a fresh object, because null is passed in, and all
				// consecutive field-7 entries are gathered in this one pass.
				do
				{
					List<global::Apocalypse.NetClient.Models.Game.PlayerPushToken> list2 = pushTokens;
					SubItemToken token = ProtoReader.StartSubItem(d);
					global::Apocalypse.NetClient.Models.Game.PlayerPushToken item = ReadPlayerPushToken(null, d);
					ProtoReader.EndSubItem(token, d);
					list2.Add(item);
				}
				while (d.TryReadFieldHeader(num));
				// If the existing list was filled in place, the comparison yields null and the
				// property is left alone. Only a newly created list is assigned back to
				// PushTokens.
				list = ((list == pushTokens) ? null : pushTokens);
				if (list != null)
				{
					c.PushTokens = list;
				}
			}
			else if (num == 10)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile8 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile8, d);
					c = playerProfile8;
				}
				string platform = d.ReadString();
				if (platform != null)
				{
					c.Platform = platform;
				}
			}
			else if (num == 11)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile9 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile9, d);
					c = playerProfile9;
				}
				string clientVersion = d.ReadString();
				if (clientVersion != null)
				{
					c.ClientVersion = clientVersion;
				}
			}
			else if (num == 12)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile10 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile10, d);
					c = playerProfile10;
				}
				global::Apocalypse.NetClient.Models.Game.ClientNotSupportedError tempError = c.TempError;
				SubItemToken token = ProtoReader.StartSubItem(d);
				// The current TempError is passed in so the nested read can merge into it. A null
				// result keeps the old value.
				global::Apocalypse.NetClient.Models.Game.ClientNotSupportedError clientNotSupportedError = ReadClientNotSupportedError(tempError, d);
				ProtoReader.EndSubItem(token, d);
				tempError = clientNotSupportedError;
				if (tempError != null)
				{
					c.TempError = tempError;
				}
			}
			else if (num == 13)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile11 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile11, d);
					c = playerProfile11;
				}
				// Features use the same reuse-or-create pattern as PushTokens. Strings are
				// appended for every consecutive field-13 header.
				List<string> features = c.Features;
				List<string> list3 = features;
				if (features == null)
				{
					features = new List<string>();
				}
				num = d.FieldNumber;
				do
				{
					features.Add(d.ReadString());
				}
				while (d.TryReadFieldHeader(num));
				// The list is assigned back only when it was created here. An existing list has
				// already been updated in place.
				list3 = ((list3 == features) ? null : features);
				if (list3 != null)
				{
					c.Features = list3;
				}
			}
			else if (num == 14)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile12 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile12, d);
					c = playerProfile12;
				}
				// Score is read as a 32-bit varint and overwrites the current value.
				int score = d.ReadInt32();
				c.Score = score;
			}
			else if (num == 15)
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile13 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile13, d);
					c = playerProfile13;
				}
				string avatarUrl = d.ReadString();
				if (avatarUrl != null)
				{
					c.AvatarUrl = avatarUrl;
				}
			}
			else
			{
				if (c == null)
				{
					global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile14 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
					ProtoReader.NoteObject(playerProfile14, d);
					c = playerProfile14;
				}
				// Fields 8 and 9, along with any number not listed above, end up here and are
				// skipped.
				d.SkipField();
			}
		}
		// An empty profile message still returns a registered default PlayerProfile.
		if (c == null)
		{
			global::Apocalypse.NetClient.Models.Game.PlayerProfile playerProfile15 = new global::Apocalypse.NetClient.Models.Game.PlayerProfile();
			ProtoReader.NoteObject(playerProfile15, d);
			c = playerProfile15;
		}
		return c;
	}

	
	
	
	/// <summary>
	/// Writes a GameMode using fields 1 to 11 in order. The same exact-type check means c must be
	/// non-null and of exactly this type.
	/// </summary>
	private static void WriteGameMode(global::Apocalypse.NetClient.Models.Game.GameMode c, ProtoWriter d)
	{
		if (c.GetType() != typeof(global::Apocalypse.NetClient.Models.Game.GameMode))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.Game.GameMode), c.GetType());
		}
		Guid id = c.Id;
		// Id uses the same Guid encoding and Guid.Empty omission as the profile writer.
		if (id != Guid.Empty)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, d);
			BclHelpers.WriteGuid(id, d);
		}
		string name = c.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, d);
			ProtoWriter.WriteString(name, d);
		}
		bool active = c.Active;
		// Active is written only when true, because false is the default that a reader assumes.
		if (active)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
			ProtoWriter.WriteBoolean(active, d);
		}
		// Each of the count and timing integers is written as a varint only when non-zero. For
		// example, a TeamCount of 2 produces a field-6 header followed by one byte, while 0
		// produces nothing.
		int playerCountInTeam = c.PlayerCountInTeam;
		if (playerCountInTeam != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
			ProtoWriter.WriteInt32(playerCountInTeam, d);
		}
		int unitCount = c.UnitCount;
		if (unitCount != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, d);
			ProtoWriter.WriteInt32(unitCount, d);
		}
		int teamCount = c.TeamCount;
		if (teamCount != 0)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, d);
			ProtoWriter.WriteInt32(teamCount, d);
		}
		List<string> features = c.Features;
		// Each feature string becomes its own field-7 entry. A null list and an empty list both
		// write nothing.
		if (features != null)
		{
			List<string> list = features;
			using (List<string>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string text = enumerator.Current;
					ProtoWriter.WriteFieldHeader(7, WireType.String, d);
					ProtoWriter.WriteString(text, d);
				}
			}
		}
		int secondsToPlay = c.SecondsToPlay;
		if (secondsToPlay != 0)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, d);
			ProtoWriter.WriteInt32(secondsToPlay, d);
		}
		int secondsToWait = c.SecondsToWait;
		if (secondsToWait != 0)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, d);
			ProtoWriter.WriteInt32(secondsToWait, d);
		}
		// CommandDelayTicks and AllowedClientCommandTicksDelta are fields 10 and 11. They are
		// written as signed varints, and zero is left out.
		int commandDelayTicks = c.CommandDelayTicks;
		if (commandDelayTicks != 0)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, d);
			ProtoWriter.WriteInt32(commandDelayTicks, d);
		}
		int allowedClientCommandTicksDelta = c.AllowedClientCommandTicksDelta;
		if (allowedClientCommandTicksDelta != 0)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, d);
			ProtoWriter.WriteInt32(allowedClientCommandTicksDelta, d);
		}
	}
}
