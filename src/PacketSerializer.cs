/*
 * Converts the ATransportObject and AClientMessage class hierarchies to and from protobuf-net wire
 * data, placing each concrete subtype in a nested sub-message under its own field number from 100
 * upward. The writers test the runtime type against a fixed list of subtypes and emit one
 * length-delimited field whose body is written by the matching Write method inside a
 * StartSubItem/EndSubItem pair. AClientMessage is itself one of the transport subtypes (field
 * 112), so its writer and reader run nested inside the transport ones. The readers loop over field
 * headers, switch the instance to the subtype the number names, and call the matching Read method
 * inside a sub-item.
 */
using Apocalypse.NetClient.Api;
using Apocalypse.NetClient.Api.Client;
using Apocalypse.NetClient.Api.Configuration;
using Apocalypse.NetClient.Api.Game;
using Apocalypse.NetClient.Api.Metrics;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Network;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Game;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.NetClient.Models.System;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using Apocalypse.Services.Network;

public sealed partial class PacketSerializer : TypeModel
{

	/// <summary>
	/// ClientResetEvent is the only subtype recognised here, and it is written as field 100. A
	/// plain AClientMessage writes nothing, because the base carries no fields in this method,
	/// while any other subclass ends in ThrowUnexpectedSubtype.
	/// </summary>
	private static void WriteAClientMessage(AClientMessage c, global::ProtoBuf.ProtoWriter d)
	{
		System.Type type;
		ClientResetEvent clientResetEvent = c as ClientResetEvent;
		if (clientResetEvent != null)
		{
			// WireType.String marks a length-prefixed payload. The key combines field and wire
			// type, so 100 with type 2 gives 100*8+2 = 802, which is encoded as a two-byte varint.
			ProtoWriter.WriteFieldHeader(100, WireType.String, d);
			// The token returned by StartSubItem must be handed to the matching EndSubItem, which
			// closes the length prefix. Writing anything between the two pairs out of order would
			// corrupt the framing.
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteClientResetEvent(clientResetEvent, d);
			ProtoWriter.EndSubItem(subItemToken, d);
		}
		else if ((type = c.GetType()) != typeof(AClientMessage))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(AClientMessage), type);
		}
	}
	/// <summary>
	/// c may be null or an instance already in progress. The loop ends when ReadFieldHeader returns
	/// 0 or less, which happens at the end of the current sub-item or stream.
	/// </summary>
	private static AClientMessage ReadAClientMessage(AClientMessage c, global::ProtoBuf.ProtoReader d)
	{
		int fieldNumber;
		while ((fieldNumber = d.ReadFieldHeader()) > 0)
		{
			if (fieldNumber == 100)
			{
				// If the caller already holds a base AClientMessage, a ClientResetEvent is created
				// and Merge moves the existing values into it, so the type can change without
				// losing data. When c is null this block is skipped and null is passed on to
				// ReadClientResetEvent.
				if (c != null && !(c is ClientResetEvent))
				{
					AClientMessage obj = c;
					ClientResetEvent created = new ClientResetEvent();
					// NoteObject registers the new instance with the reader before it is filled.
					ProtoReader.NoteObject(created, d);
					obj = (AClientMessage)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				// The cast cannot fail at this point, because c is either null or a
				// ClientResetEvent.
				ClientResetEvent clientResetEvent = (ClientResetEvent)c;
				SubItemToken subItemToken = ProtoReader.StartSubItem(d);
				ClientResetEvent clientResetEvent2 = PacketSerializer.ReadClientResetEvent(clientResetEvent, d);
				ProtoReader.EndSubItem(subItemToken, d);
				// The returned instance replaces c, so any later fields and the final return both
				// see the object that was read.
				c = clientResetEvent2;
			}
			else
			{
				// An unknown field still makes sure a base instance exists, so a payload that
				// holds only unrecognised fields yields an AClientMessage.
				if (c == null)
				{
					c = new AClientMessage();
					ProtoReader.NoteObject(c, d);
				}
				// SkipField consumes the unknown field's payload according to its wire type, which
				// keeps the reader aligned on the next header.
				d.SkipField();
			}
		}
		// When the input is empty and c started as null, a fresh base AClientMessage is returned
		// instead of null.
		if (c == null)
		{
			c = new AClientMessage();
			ProtoReader.NoteObject(c, d);
		}
		return c;
	}
	/// <summary>
	/// The checks run in a fixed order and the first `as` that matches decides the field number. A
	/// type that passes more than one check is therefore always written under the earliest of them.
	/// </summary>
	private static void WriteATransportObject(ATransportObject c, global::ProtoBuf.ProtoWriter d)
	{
		NetworkPacket networkPacket = c as NetworkPacket;
		if (networkPacket != null)
		{
			ProtoWriter.WriteFieldHeader(100, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteNetworkPacket(networkPacket, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			// Each branch returns at once, so a matched subtype never reaches the
			// unexpected-subtype check at the end.
			return;
		}
		AConfig aConfig = c as AConfig;
		if (aConfig != null)
		{
			ProtoWriter.WriteFieldHeader(101, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAConfig(aConfig, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		ADataType aDataType = c as ADataType;
		if (aDataType != null)
		{
			ProtoWriter.WriteFieldHeader(102, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteADataType(aDataType, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		AGameData aGameData = c as AGameData;
		if (aGameData != null)
		{
			ProtoWriter.WriteFieldHeader(103, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAGameData(aGameData, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		AConfigRegistry aConfigRegistry = c as AConfigRegistry;
		if (aConfigRegistry != null)
		{
			ProtoWriter.WriteFieldHeader(104, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAConfigRegistry(aConfigRegistry, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		AKeyValueSettings aKeyValueSettings = c as AKeyValueSettings;
		if (aKeyValueSettings != null)
		{
			ProtoWriter.WriteFieldHeader(105, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAKeyValueSettings(aKeyValueSettings, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		ASystemMessage aSystemMessage = c as ASystemMessage;
		if (aSystemMessage != null)
		{
			ProtoWriter.WriteFieldHeader(106, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteASystemMessage(aSystemMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		AConfigurationMessage aConfigurationMessage = c as AConfigurationMessage;
		if (aConfigurationMessage != null)
		{
			ProtoWriter.WriteFieldHeader(107, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAConfigurationMessage(aConfigurationMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		AGameMessage aGameMessage = c as AGameMessage;
		if (aGameMessage != null)
		{
			ProtoWriter.WriteFieldHeader(108, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAGameMessage(aGameMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		SerializableModelData serializableModelData = c as SerializableModelData;
		if (serializableModelData != null)
		{
			ProtoWriter.WriteFieldHeader(109, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteSerializableModelData(serializableModelData, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		DumpRaycastData dumpRaycastData = c as DumpRaycastData;
		if (dumpRaycastData != null)
		{
			ProtoWriter.WriteFieldHeader(110, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteDumpRaycastData(dumpRaycastData, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		APlayerMessage aPlayerMessage = c as APlayerMessage;
		if (aPlayerMessage != null)
		{
			ProtoWriter.WriteFieldHeader(111, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAPlayerMessage(aPlayerMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		// A ClientResetEvent lands here, two levels deep on the wire. Field 112 wraps the
		// AClientMessage body, and inside it WriteAClientMessage adds field 100 for the
		// ClientResetEvent's own fields.
		AClientMessage aClientMessage = c as AClientMessage;
		if (aClientMessage != null)
		{
			ProtoWriter.WriteFieldHeader(112, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAClientMessage(aClientMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		CommExceptionWrapper commExceptionWrapper = c as CommExceptionWrapper;
		if (commExceptionWrapper != null)
		{
			ProtoWriter.WriteFieldHeader(113, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteCommExceptionWrapper(commExceptionWrapper, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		AMetricsMessage aMetricsMessage = c as AMetricsMessage;
		if (aMetricsMessage != null)
		{
			ProtoWriter.WriteFieldHeader(114, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteAMetricsMessage(aMetricsMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		// The leaderboard type is fully qualified because its namespace is not among the imports
		// above.
		var aLeaderboardMessage = c as Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage;
		if (aLeaderboardMessage != null)
		{
			ProtoWriter.WriteFieldHeader(115, WireType.String, d);
			SubItemToken subItemToken = ProtoWriter.StartSubItem(null, d);
			PacketSerializer.WriteALeaderboardMessage(aLeaderboardMessage, d);
			ProtoWriter.EndSubItem(subItemToken, d);
			return;
		}
		// This point is reached only when none of the sixteen subtype checks matched.
		System.Type type;
		// An object whose exact type is ATransportObject writes an empty body. Any other unlisted
		// type throws.
		if ((type = c.GetType()) != typeof(ATransportObject))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ATransportObject), type);
		}
	}
	/// <summary>
	/// Field numbers 100 to 115 map to the same subtypes the writer uses, and the reader returns
	/// the instance that the last recognised field produced.
	/// </summary>
	private static ATransportObject ReadATransportObject(ATransportObject c, global::ProtoBuf.ProtoReader d)
	{
		int fieldNumber;
		while ((fieldNumber = d.ReadFieldHeader()) > 0)
		{
			// A single token variable is shared by every branch, since each branch opens and
			// closes exactly one sub-item.
			SubItemToken subItemToken;
			if (fieldNumber == 100)
			{
				// When c already holds a different transport type, a NetworkPacket is created and
				// the existing values are merged into it before its own fields are read.
				if (c != null && !(c is NetworkPacket))
				{
					ATransportObject obj = c;
					NetworkPacket created = new NetworkPacket();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				NetworkPacket networkPacket = (NetworkPacket)c;
				subItemToken = ProtoReader.StartSubItem(d);
				NetworkPacket networkPacket2 = PacketSerializer.ReadNetworkPacket(networkPacket, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = networkPacket2;
			}
			else if (fieldNumber == 101)
			{
				// Fields 101 to 106 construct nothing. If c already holds an instance of another
				// type, ThrowCannotCreateInstance is called for the target type, so these subtypes
				// can be read only into null or into an instance that already matches.
				if (c != null && !(c is AConfig))
				{
					ATransportObject obj = c;
					TypeModel.ThrowCannotCreateInstance(typeof(AConfig));
					obj = (ATransportObject)ProtoReader.Merge(d, obj, null);
					c = obj;
				}
				// With c null, the null is handed to ReadAConfig. With c already an AConfig, the
				// same object is filled in place.
				AConfig aConfig = (AConfig)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AConfig aConfig2 = PacketSerializer.ReadAConfig(aConfig, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aConfig2;
			}
			else if (fieldNumber == 102)
			{
				if (c != null && !(c is ADataType))
				{
					ATransportObject obj = c;
					TypeModel.ThrowCannotCreateInstance(typeof(ADataType));
					obj = (ATransportObject)ProtoReader.Merge(d, obj, null);
					c = obj;
				}
				ADataType aDataType = (ADataType)c;
				subItemToken = ProtoReader.StartSubItem(d);
				ADataType aDataType2 = PacketSerializer.ReadADataType(aDataType, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aDataType2;
			}
			else if (fieldNumber == 103)
			{
				if (c != null && !(c is AGameData))
				{
					ATransportObject obj = c;
					TypeModel.ThrowCannotCreateInstance(typeof(AGameData));
					obj = (ATransportObject)ProtoReader.Merge(d, obj, null);
					c = obj;
				}
				AGameData aGameData = (AGameData)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AGameData aGameData2 = PacketSerializer.ReadAGameData(aGameData, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aGameData2;
			}
			else if (fieldNumber == 104)
			{
				if (c != null && !(c is AConfigRegistry))
				{
					ATransportObject obj = c;
					TypeModel.ThrowCannotCreateInstance(typeof(AConfigRegistry));
					obj = (ATransportObject)ProtoReader.Merge(d, obj, null);
					c = obj;
				}
				AConfigRegistry aConfigRegistry = (AConfigRegistry)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AConfigRegistry aConfigRegistry2 = PacketSerializer.ReadAConfigRegistry(aConfigRegistry, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aConfigRegistry2;
			}
			else if (fieldNumber == 105)
			{
				if (c != null && !(c is AKeyValueSettings))
				{
					ATransportObject obj = c;
					TypeModel.ThrowCannotCreateInstance(typeof(AKeyValueSettings));
					obj = (ATransportObject)ProtoReader.Merge(d, obj, null);
					c = obj;
				}
				AKeyValueSettings aKeyValueSettings = (AKeyValueSettings)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AKeyValueSettings aKeyValueSettings2 = PacketSerializer.ReadAKeyValueSettings(aKeyValueSettings, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aKeyValueSettings2;
			}
			else if (fieldNumber == 106)
			{
				if (c != null && !(c is ASystemMessage))
				{
					ATransportObject obj = c;
					TypeModel.ThrowCannotCreateInstance(typeof(ASystemMessage));
					obj = (ATransportObject)ProtoReader.Merge(d, obj, null);
					c = obj;
				}
				ASystemMessage aSystemMessage = (ASystemMessage)c;
				subItemToken = ProtoReader.StartSubItem(d);
				ASystemMessage aSystemMessage2 = PacketSerializer.ReadASystemMessage(aSystemMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aSystemMessage2;
			}
			else if (fieldNumber == 107)
			{
				// Fields 107 to 114 follow the NetworkPacket pattern: they construct the concrete
				// type, register it with NoteObject, and merge the old instance into it.
				if (c != null && !(c is AConfigurationMessage))
				{
					ATransportObject obj = c;
					AConfigurationMessage created = new AConfigurationMessage();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				AConfigurationMessage aConfigurationMessage = (AConfigurationMessage)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AConfigurationMessage aConfigurationMessage2 = PacketSerializer.ReadAConfigurationMessage(aConfigurationMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aConfigurationMessage2;
			}
			else if (fieldNumber == 108)
			{
				if (c != null && !(c is AGameMessage))
				{
					ATransportObject obj = c;
					AGameMessage created = new AGameMessage();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				AGameMessage aGameMessage = (AGameMessage)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AGameMessage aGameMessage2 = PacketSerializer.ReadAGameMessage(aGameMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aGameMessage2;
			}
			else if (fieldNumber == 109)
			{
				if (c != null && !(c is SerializableModelData))
				{
					ATransportObject obj = c;
					SerializableModelData created = new SerializableModelData();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				SerializableModelData serializableModelData = 
					(SerializableModelData)c;
				subItemToken = ProtoReader.StartSubItem(d);
				SerializableModelData serializableModelData2 = PacketSerializer.ReadSerializableModelData(serializableModelData, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = serializableModelData2;
			}
			else if (fieldNumber == 110)
			{
				if (c != null && !(c is DumpRaycastData))
				{
					ATransportObject obj = c;
					DumpRaycastData created = new DumpRaycastData();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				DumpRaycastData dumpRaycastData = (DumpRaycastData)c;
				subItemToken = ProtoReader.StartSubItem(d);
				DumpRaycastData dumpRaycastData2 = PacketSerializer.ReadDumpRaycastData(dumpRaycastData, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = dumpRaycastData2;
			}
			else if (fieldNumber == 111)
			{
				if (c != null && !(c is APlayerMessage))
				{
					ATransportObject obj = c;
					APlayerMessage created = new APlayerMessage();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				APlayerMessage aPlayerMessage = (APlayerMessage)c;
				subItemToken = ProtoReader.StartSubItem(d);
				APlayerMessage aPlayerMessage2 = PacketSerializer.ReadAPlayerMessage(aPlayerMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aPlayerMessage2;
			}
			else if (fieldNumber == 112)
			{
				if (c != null && !(c is AClientMessage))
				{
					ATransportObject obj = c;
					AClientMessage created = new AClientMessage();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				// A nested ClientResetEvent is read through this branch. With c null,
				// ReadAClientMessage receives null, meets inner field 100, and returns the
				// ClientResetEvent that ReadClientResetEvent produced. That value then becomes c.
				AClientMessage aClientMessage = (AClientMessage)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AClientMessage aClientMessage2 = PacketSerializer.ReadAClientMessage(aClientMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aClientMessage2;
			}
			else if (fieldNumber == 113)
			{
				if (c != null && !(c is CommExceptionWrapper))
				{
					ATransportObject obj = c;
					CommExceptionWrapper created = new CommExceptionWrapper();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				CommExceptionWrapper commExceptionWrapper = (CommExceptionWrapper)c;
				subItemToken = ProtoReader.StartSubItem(d);
				CommExceptionWrapper commExceptionWrapper2 = PacketSerializer.ReadCommExceptionWrapper(commExceptionWrapper, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = commExceptionWrapper2;
			}
			else if (fieldNumber == 114)
			{
				if (c != null && !(c is AMetricsMessage))
				{
					ATransportObject obj = c;
					AMetricsMessage created = new AMetricsMessage();
					ProtoReader.NoteObject(created, d);
					obj = (ATransportObject)ProtoReader.Merge(d, obj, created);
					c = obj;
				}
				AMetricsMessage aMetricsMessage = (AMetricsMessage)c;
				subItemToken = ProtoReader.StartSubItem(d);
				AMetricsMessage aMetricsMessage2 = PacketSerializer.ReadAMetricsMessage(aMetricsMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
				c = aMetricsMessage2;
			}
			else if (fieldNumber == 115)
			{
				// The `as` test covers both the type check and the cast. With c null,
				// aLeaderboardMessage stays null and is passed on unchanged to
				// ReadALeaderboardMessage.
				var aLeaderboardMessage = c as Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage;
				if (c != null && aLeaderboardMessage == null)
				{
					// Merge copies the existing values into a new ALeaderboardMessage, and the
					// result is cast back so that both variables refer to the same object.
					c = (ATransportObject)ProtoReader.Merge(d, c, new Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage());
					aLeaderboardMessage = (Apocalypse.NetClient.Api.Leaderboard.ALeaderboardMessage)c;
				}
				subItemToken = ProtoReader.StartSubItem(d);
				// The value returned by ReadALeaderboardMessage goes straight into c, with no
				// intermediate variable as in the other branches.
				c = PacketSerializer.ReadALeaderboardMessage(aLeaderboardMessage, d);
				ProtoReader.EndSubItem(subItemToken, d);
			}
			else
			{
				// An unknown field met before any instance exists calls ThrowCannotCreateInstance,
				// because the base type is never constructed here. An unknown field that arrives
				// after an instance exists is simply skipped.
				if (c == null)
				{
					TypeModel.ThrowCannotCreateInstance(typeof(ATransportObject));
					c = default(ATransportObject);
				}
				d.SkipField();
			}
		}
		// A transport payload with no recognised subtype field, read without a caller-supplied
		// instance, calls ThrowCannotCreateInstance. This differs from AClientMessage, whose
		// reader falls back to creating a base instance.
		if (c == null)
		{
			TypeModel.ThrowCannotCreateInstance(typeof(ATransportObject));
			c = default(ATransportObject);
		}
		return c;
	}
}
