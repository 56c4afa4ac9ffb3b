    /*
     * Converts game session records to and from protobuf-net wire format, with hand-written
     * readers and writers for GameMode, GameSession, PlayerInfo and the AConfigRegistry subtype
     * family. Each reader loops over field headers from the ProtoReader it is given. It creates
     * its object on the first field it meets, fills one property per field number, appends the
     * entries of repeated fields, and skips numbers it does not know. Each writer emits only
     * non-default values, using the same field numbers and wire types as the matching reader's
     * switch. The reader or writer passed in holds all the position and nesting state, so every
     * StartSubItem must be closed by EndSubItem with its token before any later field is written
     * or read.
     */
    using Apocalypse.NetClient.Models.Game;
    using Apocalypse.Services.Network;
    using Apocalypse.NetClient.Models.Registry;
    using ProtoBuf;
    using ProtoBuf.Meta;
    using System;
    using System.Collections.Generic;
    
    public sealed partial class PacketSerializer : TypeModel {
        
        /// <summary>
        /// Reads fields until the end of the current message. The object is created lazily on the
        /// first field, or after the loop when the message is empty, so the result is never null;
        /// each new object is registered with NoteObject right after creation so reference tracking
        /// can resolve it.
        /// </summary>
        private static GameMode ReadGameMode(GameMode c, ProtoReader d) {
            // Holds the field number from the last header read; it is only used to choose the
            // switch case.
            int i;
            // ReadFieldHeader returns a positive field number while fields remain and zero at the
            // end of the current message or sub-item, which ends the loop, so one call reads
            // exactly one GameMode.
            while ((i = d.ReadFieldHeader()) > 0) {
                switch (i) {
                    case 1: {
                            // Every case repeats the lazy creation because any field, including an
                            // unknown one, may be the first on the wire.
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            // The Guid is read with BclHelpers.ReadGuid, the same helper pair the
                            // writers below use through WriteGuid, so the byte layout matches on
                            // both sides.
                            c.Id = BclHelpers.ReadGuid(d);
                            continue;
                        }
                    case 2: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            string value = d.ReadString();
                            // A null string from the reader leaves the current Name untouched
                            // instead of clearing it.
                            if ((value != null)) {
                                c.Name = value;
                            }
                            continue;
                        }
                    case 3: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            // A repeated field 3 simply overwrites Active, so the last value on
                            // the wire wins; the same holds for every scalar case here.
                            c.Active = d.ReadBoolean();
                            continue;
                        }
                    case 4: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            // Int32 fields are stored exactly as decoded, with no range check, so
                            // a negative or zero count is accepted as is.
                            c.PlayerCountInTeam = d.ReadInt32();
                            continue;
                        }
                    case 5: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            c.UnitCount = d.ReadInt32();
                            continue;
                        }
                    case 6: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            c.TeamCount = d.ReadInt32();
                            continue;
                        }
                    case 7: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            List<string> list = c.Features;
                            List<string> list0 = (list ?? new List<string>());
                            // FieldNumber is captured once so that TryReadFieldHeader below only
                            // consumes headers for field 7 and stops at the first header with
                            // another number, leaving it for the next switch visit.
                            int fieldNumber = d.FieldNumber;
                            // Repeated field 7 entries arrive as consecutive headers with the same
                            // number; the loop consumes every adjacent one so a list of N strings
                            // costs one switch visit, not N.
                            do {
                                // Every decoded string is appended in wire order, so duplicates
                                // are kept and an empty string becomes an empty entry.
                                list0.Add(d.ReadString());
                            }
                            while (d.TryReadFieldHeader(fieldNumber));
                            // The list was filled in place when the object already had one, so the
                            // property is only reassigned when a new list had to be created; an
                            // existing list keeps its earlier items and the new ones are appended.
                            list = ((list == list0) ? null : list0);
                            // Example: Features is null and the wire holds two field 7 strings, so
                            // list0 is a new two-item list; list differs from list0 and stays
                            // non-null, and it is assigned to Features.
                            if ((list != null)) {
                                c.Features = list;
                            }
                            continue;
                        }
                    case 8: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            c.SecondsToPlay = d.ReadInt32();
                            continue;
                        }
                    case 9: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            c.SecondsToWait = d.ReadInt32();
                            continue;
                        }
                    case 10: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            // CommandDelayTicks and AllowedClientCommandTicksDelta are plain Int32
                            // values like the counts above; a value that is absent leaves the
                            // property at whatever GameMode already holds.
                            c.CommandDelayTicks = d.ReadInt32();
                            continue;
                        }
                    case 11: {
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            c.AllowedClientCommandTicksDelta = d.ReadInt32();
                            continue;
                        }
                    // Unknown field numbers are skipped, so data written with newer fields can
                    // still be read; their values are dropped.
                    default: {
                            // The object is created here too, so a message made only of unknown
                            // fields still returns a GameMode noted at the point of its first
                            // field.
                            if ((object)(c) == null) {
                                c = new GameMode();
                                ProtoReader.NoteObject(c, d);
                            }
                            // SkipField uses the wire type from the header just read to consume
                            // the value, whatever its length, and leaves the reader at the next
                            // header.
                            d.SkipField();
                            continue;
                        }
                }
            }
            // An empty message still yields a default GameMode instead of null.
            if ((object)(c) == null) {
                // This branch is reached only when the caller passed null and no field at all was
                // read.
                c = new GameMode();
                ProtoReader.NoteObject(c, d);
            }
            // When a non-null object was passed in, the same instance is returned with only the
            // fields present on the wire changed, so callers can merge data into an existing
            // GameMode.
            return c;
        }
        
        /// <summary>
        /// Writes fields 1 to 9 in ascending order with the numbers and wire types ReadGameSession
        /// switches on; c must not be null, because GetType is called on it first.
        /// </summary>
        private static void WriteGameSession(GameSession c, ProtoWriter d) {
            // Only the exact type is accepted; a derived object would otherwise be written as a
            // GameSession and lose its extra data without any error.
            if ((((object)(c)).GetType() != typeof(GameSession))) {
                TypeModel.ThrowUnexpectedSubtype(typeof(GameSession), ((object)(c)).GetType());
            }
            // Guid.Empty, zero numbers and null strings or lists are not written, so on read those
            // properties keep whatever the constructor or the passed-in object already holds.
            Guid tmpId = c.Id;
            if ((tmpId != Guid.Empty)) {
                // Guids are framed as length-prefixed String wire items, because WriteGuid emits
                // them as a small nested value rather than a varint.
                ProtoWriter.WriteFieldHeader(1, WireType.String, d);
                BclHelpers.WriteGuid(tmpId, d);
            }
            Guid tmpGameModeId = c.GameModeId;
            if ((tmpGameModeId != Guid.Empty)) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, d);
                BclHelpers.WriteGuid(tmpGameModeId, d);
            }
            // Each player is written as its own length-prefixed field 3; an empty list writes
            // nothing and reads back as an absent field.
            List<BattlePlayerData> tmpPlayerData = c.PlayerData;
            if ((tmpPlayerData != null)) {
                List<BattlePlayerData> list = tmpPlayerData;
                for (int i = 0; (i < list.Count); i = (i + 1)) {
                    BattlePlayerData obj2 = list[i];
                    ProtoWriter.WriteFieldHeader(3, WireType.String, d);
                    // StartSubItem opens a length-prefixed block for this player, and EndSubItem
                    // with the returned token closes it; if the pair were split or reordered, the
                    // following fields would be counted inside the player entry.
                    SubItemToken token = ProtoWriter.StartSubItem(obj2, d);
                    // WriteBattlePlayerData writes the player's own fields into the open block;
                    // the list index loop keeps the order of PlayerData on the wire.
                    WriteBattlePlayerData(obj2, d);
                    ProtoWriter.EndSubItem(token, d);
                }
            }
            int tmpMinPlayerCount = c.MinPlayerCount;
            if ((tmpMinPlayerCount != 0)) {
                // MinPlayerCount uses the Variant wire type, so the value is written as a varint
                // and read back by ReadInt32 in case 4.
                ProtoWriter.WriteFieldHeader(4, WireType.Variant, d);
                ProtoWriter.WriteInt32(tmpMinPlayerCount, d);
            }
            string tmpResult = c.Result;
            // Only null is skipped, so an empty Result string is still written as field 5 and
            // reads back as empty rather than unchanged.
            if ((tmpResult != null)) {
                ProtoWriter.WriteFieldHeader(5, WireType.String, d);
                ProtoWriter.WriteString(tmpResult, d);
            }
            // CreatedAt is always written, even at its default value, unlike the other fields,
            // which are skipped when empty; a reader therefore always sees field 6.
            DateTime tmpCreatedAt = c.CreatedAt;
            ProtoWriter.WriteFieldHeader(6, WireType.String, d);
            // WriteDateTime writes the date as a nested String wire item, matching ReadDateTime in
            // cases 6 to 8 of ReadGameSession.
            BclHelpers.WriteDateTime(tmpCreatedAt, d);
            // StartedAt and FinishedAt are written only when they have a value, so a missing field
            // 7 or 8 on read leaves the property null rather than setting a default date.
            DateTime? tmpStartedAt = c.StartedAt;
            if ((tmpStartedAt != null)) {
                // GetValueOrDefault is only reached after the null check, so it always yields the
                // stored date and never the default.
                DateTime tmp = tmpStartedAt.GetValueOrDefault();
                ProtoWriter.WriteFieldHeader(7, WireType.String, d);
                BclHelpers.WriteDateTime(tmp, d);
            }
            DateTime? tmpFinishedAt = c.FinishedAt;
            if ((tmpFinishedAt != null)) {
                DateTime tmp0 = tmpFinishedAt.GetValueOrDefault();
                ProtoWriter.WriteFieldHeader(8, WireType.String, d);
                BclHelpers.WriteDateTime(tmp0, d);
            }
            // Every bot id is a separate field 9 entry; order in the list is kept on the wire.
            List<Guid> tmpBots = c.Bots;
            if ((tmpBots != null)) {
                // Unlike fields 1 and 2, list entries are not checked against Guid.Empty, so a
                // Bots list such as [Guid.Empty, x] is written and read back with both entries.
                List<Guid> list0 = tmpBots;
                for (int i0 = 0; (i0 < list0.Count); i0 = (i0 + 1)) {
                    Guid obj3 = list0[i0];
                    ProtoWriter.WriteFieldHeader(9, WireType.String, d);
                    BclHelpers.WriteGuid(obj3, d);
                }
            }
        }
        
        /// <summary>
        /// Mirrors WriteGameSession field for field; a session with no fields at all is returned as
        /// a new default GameSession.
        /// </summary>
        private static GameSession ReadGameSession(GameSession c, ProtoReader d) {
            int i;
            // The loop ends at the end of the current message; when the session is nested in
            // another item, that end is the sub-item limit set by the caller's StartSubItem.
            while ((i = d.ReadFieldHeader()) > 0) {
                switch (i) {
                    case 1: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            c.Id = BclHelpers.ReadGuid(d);
                            continue;
                        }
                    case 2: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // GameModeId is only an identifier; no GameMode object is read or
                            // resolved here.
                            c.GameModeId = BclHelpers.ReadGuid(d);
                            continue;
                        }
                    case 3: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            List<BattlePlayerData> list = c.PlayerData;
                            List<BattlePlayerData> list0 = (list ?? new List<BattlePlayerData>());
                            // Here FieldNumber is 3, and TryReadFieldHeader accepts only further
                            // field 3 headers, so a run of players is read in one pass.
                            int fieldNumber = d.FieldNumber;
                            do {
                                List<BattlePlayerData> local = list0;
                                // StartSubItem reads the length prefix and limits the reader to
                                // this entry, so ReadFieldHeader inside ReadBattlePlayerData
                                // returns zero at its end; EndSubItem then returns to the
                                // session's own fields.
                                SubItemToken token = ProtoReader.StartSubItem(d);
                                // Each player entry is read into a new object, since null is
                                // passed; entries are never merged into existing items of the
                                // list.
                                BattlePlayerData tmp1 = ReadBattlePlayerData(null, d);
                                ProtoReader.EndSubItem(token, d);
                                // The player is added only after EndSubItem, giving one list entry
                                // per field 3 header in wire order.
                                local.Add(tmp1);
                            }
                            while (d.TryReadFieldHeader(fieldNumber));
                            // Same rule as for other repeated fields: an existing PlayerData list
                            // is appended to in place, and only a freshly created list is assigned
                            // back.
                            list = ((list == list0) ? null : list0);
                            if ((list != null)) {
                                c.PlayerData = list;
                            }
                            continue;
                        }
                    case 4: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // A missing field 4 leaves MinPlayerCount unchanged, which for a new
                            // session is the constructor's value.
                            c.MinPlayerCount = d.ReadInt32();
                            continue;
                        }
                    case 5: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // As in ReadGameMode, a null string from the reader does not clear an
                            // existing Result.
                            string value = d.ReadString();
                            if ((value != null)) {
                                c.Result = value;
                            }
                            continue;
                        }
                    case 6: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // WriteGameSession always emits field 6, but data from another writer
                            // may leave it out, in which case CreatedAt keeps its current value.
                            c.CreatedAt = BclHelpers.ReadDateTime(d);
                            continue;
                        }
                    case 7: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // Presence of the field is what makes the value non-null; the stored
                            // date is used as written.
                            c.StartedAt = new DateTime?(BclHelpers.ReadDateTime(d));
                            continue;
                        }
                    case 8: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // FinishedAt follows the same rule as StartedAt: a value is set only
                            // when field 8 is present, and an absent field never resets an
                            // existing date to null.
                            c.FinishedAt = new DateTime?(BclHelpers.ReadDateTime(d));
                            continue;
                        }
                    case 9: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            List<Guid> list1 = c.Bots;
                            List<Guid> list0 = (list1 ?? new List<Guid>());
                            // FieldNumber is 9 here, so only consecutive bot id headers are read
                            // by the loop below.
                            int fieldNumber = d.FieldNumber;
                            do {
                                // Each Guid is appended as read, including Guid.Empty and
                                // duplicates.
                                list0.Add(BclHelpers.ReadGuid(d));
                            }
                            while (d.TryReadFieldHeader(fieldNumber));
                            // An existing Bots list is extended, not replaced, so reading into a
                            // prefilled session keeps its earlier bot ids.
                            list1 = ((list1 == list0) ? null : list0);
                            if ((list1 != null)) {
                                c.Bots = list1;
                            }
                            continue;
                        }
                    default: {
                            if ((object)(c) == null) {
                                c = new GameSession();
                                ProtoReader.NoteObject(c, d);
                            }
                            // Unknown numbers, including any field added later by a writer, are
                            // consumed and dropped without changing the session.
                            d.SkipField();
                            continue;
                        }
                }
            }
            // This branch covers an empty message when the caller passed null, so ReadGameSession
            // never returns null.
            if ((object)(c) == null) {
                c = new GameSession();
                ProtoReader.NoteObject(c, d);
            }
            // Returns either the caller's instance, updated in place, or the object created on the
            // first field.
            return c;
        }
        
        /// <summary>
        /// Exact-type check as in WriteGameSession; a zero Score and a null Name or AvatarUrl are
        /// left out of the output.
        /// </summary>
        private static void WritePlayerInfo(PlayerInfo c, ProtoWriter d) {
            // GetType is called before any field is written, so a null PlayerInfo fails here and a
            // subtype is rejected before any output is produced.
            if ((((object)(c)).GetType() != typeof(PlayerInfo))) {
                TypeModel.ThrowUnexpectedSubtype(typeof(PlayerInfo), ((object)(c)).GetType());
            }
            Guid tmpId = c.Id;
            if ((tmpId != Guid.Empty)) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, d);
                BclHelpers.WriteGuid(tmpId, d);
            }
            string tmpName = c.Name;
            // An empty Name is written because only null is skipped, so empty and null stay
            // distinct on the wire.
            if ((tmpName != null)) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, d);
                ProtoWriter.WriteString(tmpName, d);
            }
            int tmpScore = c.Score;
            // Only zero is skipped, so negative scores are written and read back unchanged.
            if ((tmpScore != 0)) {
                ProtoWriter.WriteFieldHeader(3, WireType.Variant, d);
                ProtoWriter.WriteInt32(tmpScore, d);
            }
            string tmpAvatarUrl = c.AvatarUrl;
            if ((tmpAvatarUrl != null)) {
                ProtoWriter.WriteFieldHeader(4, WireType.String, d);
                ProtoWriter.WriteString(tmpAvatarUrl, d);
            }
        }
        
        /// <summary>
        /// Fields map to Id 1, Name 2, Score 3 and AvatarUrl 4, matching WritePlayerInfo; unknown
        /// fields are skipped.
        /// </summary>
        private static PlayerInfo ReadPlayerInfo(PlayerInfo c, ProtoReader d) {
            int i;
            // Same field loop as the readers above; a repeated scalar field overwrites the earlier
            // value.
            while ((i = d.ReadFieldHeader()) > 0) {
                switch (i) {
                    case 1: {
                            if ((object)(c) == null) {
                                c = new PlayerInfo();
                                ProtoReader.NoteObject(c, d);
                            }
                            // Field 1 is the only Guid here, and a missing field 1 leaves Id as it
                            // is.
                            c.Id = BclHelpers.ReadGuid(d);
                            continue;
                        }
                    case 2: {
                            if ((object)(c) == null) {
                                c = new PlayerInfo();
                                ProtoReader.NoteObject(c, d);
                            }
                            string value = d.ReadString();
                            if ((value != null)) {
                                c.Name = value;
                            }
                            continue;
                        }
                    case 3: {
                            if ((object)(c) == null) {
                                c = new PlayerInfo();
                                ProtoReader.NoteObject(c, d);
                            }
                            // A missing field 3 leaves Score unchanged; since WritePlayerInfo
                            // skips zero, a zero score is carried as an absent field.
                            c.Score = d.ReadInt32();
                            continue;
                        }
                    case 4: {
                            if ((object)(c) == null) {
                                c = new PlayerInfo();
                                ProtoReader.NoteObject(c, d);
                            }
                            // A null value from the reader keeps the existing AvatarUrl.
                            string value0 = d.ReadString();
                            if ((value0 != null)) {
                                c.AvatarUrl = value0;
                            }
                            continue;
                        }
                    default: {
                            if ((object)(c) == null) {
                                c = new PlayerInfo();
                                ProtoReader.NoteObject(c, d);
                            }
                            // An unknown field is skipped, and the PlayerInfo read so far is kept.
                            d.SkipField();
                            continue;
                        }
                }
            }
            // This is reached only for an empty message with no object passed in; the result is a
            // default PlayerInfo, never null.
            if ((object)(c) == null) {
                c = new PlayerInfo();
                ProtoReader.NoteObject(c, d);
            }
            // Returns the passed-in instance when there was one, so callers can update an existing
            // PlayerInfo.
            return c;
        }
        
        /// <summary>
        /// Writes a configuration registry as one subtype field wrapping the subtype body; for
        /// example an ArmorConfigRegistry becomes field 100 with its own fields inside.
        /// </summary>
        private static void WriteAConfigRegistry(AConfigRegistry c, ProtoWriter d) {
            // Subtypes are tried in a fixed order and each gets its own field number from 100 to
            // 113; a reader maps these numbers back to types, so a number must never be reused or
            // reassigned to another subtype.
            ArmorConfigRegistry tmpSubArmorConfigRegistry = (c as ArmorConfigRegistry);
            if ((c is ArmorConfigRegistry)) {
                // The String wire type marks field 100 as length-prefixed, so a reader that does
                // not know this number can still skip the whole subtype body.
                ProtoWriter.WriteFieldHeader(100, WireType.String, d);
                // The sub-item is started with a null object, so no reference tracking is done for
                // the wrapper; the subtype body is length-prefixed inside field 100 to 113.
                SubItemToken token = ProtoWriter.StartSubItem(null, d);
                // Only the wrapper field is written by this method; no fields belonging to
                // AConfigRegistry itself are written here.
                WriteArmorConfigRegistry(tmpSubArmorConfigRegistry, d);
                ProtoWriter.EndSubItem(token, d);
            }
            else {
                // tmpSubEnemyWaveConfigRegistry is null unless the is test below succeeds, and it
                // is used only inside that branch, so the subtype writer always receives a
                // non-null object.
                EnemyWaveConfigRegistry tmpSubEnemyWaveConfigRegistry = (c as EnemyWaveConfigRegistry);
                if ((c is EnemyWaveConfigRegistry)) {
                    ProtoWriter.WriteFieldHeader(101, WireType.String, d);
                    SubItemToken token0 = ProtoWriter.StartSubItem(null, d);
                    WriteEnemyWaveConfigRegistry(tmpSubEnemyWaveConfigRegistry, d);
                    ProtoWriter.EndSubItem(token0, d);
                }
                else {
                    EntityUpgradeConfigRegistry tmpSubEntityUpgradeConfigRegistry = (c as EntityUpgradeConfigRegistry);
                    if ((c is EntityUpgradeConfigRegistry)) {
                        ProtoWriter.WriteFieldHeader(102, WireType.String, d);
                        SubItemToken token1 = ProtoWriter.StartSubItem(null, d);
                        WriteEntityUpgradeConfigRegistry(tmpSubEntityUpgradeConfigRegistry, d);
                        ProtoWriter.EndSubItem(token1, d);
                    }
                    else {
                        EventConfigRegistry tmpSubEventConfigRegistry = (c as EventConfigRegistry);
                        if ((c is EventConfigRegistry)) {
                            ProtoWriter.WriteFieldHeader(103, WireType.String, d);
                            SubItemToken token2 = ProtoWriter.StartSubItem(null, d);
                            WriteEventConfigRegistry(tmpSubEventConfigRegistry, d);
                            ProtoWriter.EndSubItem(token2, d);
                        }
                        else {
                            FocusPointConfigRegistry tmpSubFocusPointConfigRegistry = (c as FocusPointConfigRegistry);
                            if ((c is FocusPointConfigRegistry)) {
                                ProtoWriter.WriteFieldHeader(104, WireType.String, d);
                                SubItemToken token3 = ProtoWriter.StartSubItem(null, d);
                                WriteFocusPointConfigRegistry(tmpSubFocusPointConfigRegistry, d);
                                ProtoWriter.EndSubItem(token3, d);
                            }
                            else {
                                HumanUnitConfigRegistry tmpSubHumanUnitConfigRegistry = (c as HumanUnitConfigRegistry);
                                if ((c is HumanUnitConfigRegistry)) {
                                    // Field 105 carries HumanUnitConfigRegistry; 109 carries
                                    // RobotUnitConfigRegistry, so the two unit registries stay
                                    // apart on the wire.
                                    ProtoWriter.WriteFieldHeader(105, WireType.String, d);
                                    SubItemToken token4 = ProtoWriter.StartSubItem(null, d);
                                    WriteHumanUnitConfigRegistry(tmpSubHumanUnitConfigRegistry, d);
                                    ProtoWriter.EndSubItem(token4, d);
                                }
                                else {
                                    InventoryConfigRegistry tmpSubInventoryConfigRegistry = (c as InventoryConfigRegistry);
                                    if ((c is InventoryConfigRegistry)) {
                                        ProtoWriter.WriteFieldHeader(106, WireType.String, d);
                                        SubItemToken token5 = ProtoWriter.StartSubItem(null, d);
                                        WriteInventoryConfigRegistry(tmpSubInventoryConfigRegistry, d);
                                        ProtoWriter.EndSubItem(token5, d);
                                    }
                                    else {
                                        ModificationConfigRegistry tmpSubModificationConfigRegistry = (c as ModificationConfigRegistry);
                                        if ((c is ModificationConfigRegistry)) {
                                            ProtoWriter.WriteFieldHeader(107, WireType.String, d);
                                            SubItemToken token6 = ProtoWriter.StartSubItem(null, d);
                                            WriteModificationConfigRegistry(tmpSubModificationConfigRegistry, d);
                                            ProtoWriter.EndSubItem(token6, d);
                                        }
                                        else {
                                            PowerupConfigRegistry tmpSubPowerupConfigRegistry = (c as PowerupConfigRegistry);
                                            if ((c is PowerupConfigRegistry)) {
                                                // As in every branch, StartSubItem and EndSubItem
                                                // must pair with the same token so the length
                                                // written for field 108 covers exactly the
                                                // PowerupConfigRegistry body.
                                                ProtoWriter.WriteFieldHeader(108, WireType.String, d);
                                                SubItemToken token7 = ProtoWriter.StartSubItem(null, d);
                                                WritePowerupConfigRegistry(tmpSubPowerupConfigRegistry, d);
                                                ProtoWriter.EndSubItem(token7, d);
                                            }
                                            else {
                                                RobotUnitConfigRegistry tmpSubRobotUnitConfigRegistry = (c as RobotUnitConfigRegistry);
                                                if ((c is RobotUnitConfigRegistry)) {
                                                    ProtoWriter.WriteFieldHeader(109, WireType.String, d);
                                                    SubItemToken token8 = ProtoWriter.StartSubItem(null, d);
                                                    WriteRobotUnitConfigRegistry(tmpSubRobotUnitConfigRegistry, d);
                                                    ProtoWriter.EndSubItem(token8, d);
                                                }
                                                else {
                                                    SkillConfigRegistry tmpSubSkillConfigRegistry = (c as SkillConfigRegistry);
                                                    if ((c is SkillConfigRegistry)) {
                                                        ProtoWriter.WriteFieldHeader(110, WireType.String, d);
                                                        SubItemToken token9 = ProtoWriter.StartSubItem(null, d);
                                                        WriteSkillConfigRegistry(tmpSubSkillConfigRegistry, d);
                                                        ProtoWriter.EndSubItem(token9, d);
                                                    }
                                                    else {
                                                        SkillEffectConfigRegistry tmpSubSkillEffectConfigRegistry = (c as SkillEffectConfigRegistry);
                                                        if ((c is SkillEffectConfigRegistry)) {
                                                            ProtoWriter.WriteFieldHeader(111, WireType.String, d);
                                                            SubItemToken token10 = ProtoWriter.StartSubItem(null, d);
                                                            WriteSkillEffectConfigRegistry(tmpSubSkillEffectConfigRegistry, d);
                                                            ProtoWriter.EndSubItem(token10, d);
                                                        }
                                                        else {
                                                            StructureConfigRegistry tmpSubStructureConfigRegistry = (c as StructureConfigRegistry);
                                                            if ((c is StructureConfigRegistry)) {
                                                                // StructureConfigRegistry uses field 112; adding a
                                                                // new subtype means choosing a number not yet used
                                                                // in this chain and handling it in the matching
                                                                // reader.
                                                                ProtoWriter.WriteFieldHeader(112, WireType.String, d);
                                                                SubItemToken token11 = ProtoWriter.StartSubItem(null, d);
                                                                WriteStructureConfigRegistry(tmpSubStructureConfigRegistry, d);
                                                                ProtoWriter.EndSubItem(token11, d);
                                                            }
                                                            else {
                                                                WeaponConfigRegistry tmpSubWeaponConfigRegistry = (c as WeaponConfigRegistry);
                                                                if ((c is WeaponConfigRegistry)) {
                                                                    ProtoWriter.WriteFieldHeader(113, WireType.String, d);
                                                                    SubItemToken token12 = ProtoWriter.StartSubItem(null, d);
                                                                    WriteWeaponConfigRegistry(tmpSubWeaponConfigRegistry, d);
                                                                    ProtoWriter.EndSubItem(token12, d);
                                                                }
                                                                else if ((((object)(c)).GetType() != typeof(AConfigRegistry))) {
                                                                    TypeModel.ThrowUnexpectedSubtype(typeof(AConfigRegistry), ((object)(c)).GetType());
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
