    public sealed partial class PacketSerializer : ProtoBuf.Meta.TypeModel
    {
        /// <summary>
        /// Writes a packet as its most specific listed subtype by emitting one length-delimited
        /// field whose number names that subtype, then nesting the subtype's own encoding inside
        /// it. The tests run top to bottom and the first match wins, so an object that matches an
        /// earlier test never reaches a later one. A plain NetworkPacket writes nothing here, and
        /// any other unlisted runtime type throws. A null value fails every type test and reaches
        /// value.GetType(), so callers must pass an instance.
        /// </summary>
        private static void WriteNetworkPacket(Apocalypse.Services.Network.NetworkPacket value, ProtoBuf.ProtoWriter writer)
        {
            // The as-cast gives null whenever the is-test below fails, so this variable is only
            // used inside the matching branch, where it is known to be non-null.
            var battleSession = value as Apocalypse.Services.Network.BattleSessionPacket;
            if (value is Apocalypse.Services.Network.BattleSessionPacket)
            {
                // WireType.String is protobuf's length-delimited wire type, which is how an
                // embedded message is carried. ReadNetworkPacket maps this same number, 100, back
                // to BattleSessionPacket, so the two methods must keep their numbers in step.
                ProtoBuf.ProtoWriter.WriteFieldHeader(100, ProtoBuf.WireType.String, writer);
                // The token returned here must be passed to EndSubItem on the same writer once the
                // nested body is written, which is where the length prefix gets settled. Start and
                // End calls have to pair in strict nesting order, because the nested writer below
                // opens its own sub-item inside this one.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                // Everything WriteBattleSessionPacket writes, including its own subtype field,
                // lands inside this sub-item. For example, a value that also passes the
                // BattleCommandPacket test there comes out as field 100 wrapping field 101
                // wrapping that packet's body.
                PacketSerializer.WriteBattleSessionPacket(battleSession, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                var tempMessage = value as Apocalypse.Services.Network.TempMessagePacket;
                if (value is Apocalypse.Services.Network.TempMessagePacket)
                {
                    // Field 101 marks a TempMessagePacket. The numbers are separate from the 101
                    // used inside WriteBattleSessionPacket, because that one sits inside the
                    // field-100 sub-item.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(101, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    PacketSerializer.WriteTempMessagePacket(tempMessage, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
                else
                {
                    var matchmaking = value as Apocalypse.Services.Network.MatchmakingPacket;
                    if (value is Apocalypse.Services.Network.MatchmakingPacket)
                    {
                        // Field 102 marks a MatchmakingPacket. As in each branch, the header is
                        // written before StartSubItem so the reader sees the number first and then
                        // the length.
                        ProtoBuf.ProtoWriter.WriteFieldHeader(102, ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        PacketSerializer.WriteMatchmakingPacket(matchmaking, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                    else
                    {
                        var battleInvitation = value as Apocalypse.Services.Network.BattleInvitationPacket;
                        if (value is Apocalypse.Services.Network.BattleInvitationPacket)
                        {
                            // Field 103 marks a BattleInvitationPacket and is decoded by the field
                            // == 103 branch of ReadNetworkPacket.
                            ProtoBuf.ProtoWriter.WriteFieldHeader(103, ProtoBuf.WireType.String, writer);
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                            PacketSerializer.WriteBattleInvitationPacket(battleInvitation, writer);
                            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                        else
                        {
                            var tick = value as Apocalypse.Services.Network.TickPacket;
                            if (value is Apocalypse.Services.Network.TickPacket)
                            {
                                // Field 104 marks a TickPacket.
                                ProtoBuf.ProtoWriter.WriteFieldHeader(104, ProtoBuf.WireType.String, writer);
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                PacketSerializer.WriteTickPacket(tick, writer);
                                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                            }
                            else
                            {
                                var synchronizeBattleStart = value as Apocalypse.Services.Network.SynchronizeBattleStartPacket;
                                if (value is Apocalypse.Services.Network.SynchronizeBattleStartPacket)
                                {
                                    // The numbering skips 105 at this level. No branch here writes
                                    // it, and ReadNetworkPacket has no case for it, so a 105 field
                                    // in a NetworkPacket message goes to the skip branch on read.
                                    ProtoBuf.ProtoWriter.WriteFieldHeader(106, ProtoBuf.WireType.String, writer);
                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                    PacketSerializer.WriteSynchronizeBattleStartPacket(synchronizeBattleStart, writer);
                                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                }
                                else
                                {
                                    var dumpBattleState = value as Apocalypse.Services.Network.DumpBattleStatePacket;
                                    if (value is Apocalypse.Services.Network.DumpBattleStatePacket)
                                    {
                                        // Field 107 marks a DumpBattleStatePacket.
                                        ProtoBuf.ProtoWriter.WriteFieldHeader(107, ProtoBuf.WireType.String, writer);
                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                        PacketSerializer.WriteDumpBattleStatePacket(dumpBattleState, writer);
                                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                    }
                                    else
                                    {
                                        var startDumpingSession = value as Apocalypse.Services.Network.StartDumpingSessionPacket;
                                        if (value is Apocalypse.Services.Network.StartDumpingSessionPacket)
                                        {
                                            // Field 108 marks a StartDumpingSessionPacket.
                                            ProtoBuf.ProtoWriter.WriteFieldHeader(108, ProtoBuf.WireType.String, writer);
                                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                            PacketSerializer.WriteStartDumpingSessionPacket(startDumpingSession, writer);
                                            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                        }
                                        else
                                        {
                                            var errorStatesAreOutOfSync = value as Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket;
                                            if (value is Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket)
                                            {
                                                // Field 109 marks an ErrorStatesAreOutOfSyncPacket.
                                                ProtoBuf.ProtoWriter.WriteFieldHeader(109, ProtoBuf.WireType.String, writer);
                                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                                PacketSerializer.WriteErrorStatesAreOutOfSyncPacket(errorStatesAreOutOfSync, writer);
                                                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                            }
                                            else
                                            {
                                                var dumpBattleRaycast = value as Apocalypse.Services.Network.DumpBattleRaycastPacket;
                                                if (value is Apocalypse.Services.Network.DumpBattleRaycastPacket)
                                                {
                                                    // Field 110 marks a DumpBattleRaycastPacket.
                                                    ProtoBuf.ProtoWriter.WriteFieldHeader(110, ProtoBuf.WireType.String, writer);
                                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                                    PacketSerializer.WriteDumpBattleRaycastPacket(dumpBattleRaycast, writer);
                                                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                                }
                                                else
                                                {
                                                    // GameSessionStatePacket comes from a different
                                                    // namespace than the other subtypes. It is still
                                                    // dispatched as a NetworkPacket subtype, under the
                                                    // highest number, 111.
                                                    var gameSessionState = value as Apocalypse.NetClient.Messages.Game.GameSessionStatePacket;
                                                    if (value is Apocalypse.NetClient.Messages.Game.GameSessionStatePacket)
                                                    {
                                                        ProtoBuf.ProtoWriter.WriteFieldHeader(111, ProtoBuf.WireType.String, writer);
                                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                                        PacketSerializer.WriteGameSessionStatePacket(gameSessionState, writer);
                                                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                                                    }
                                                    else
                                                    {
                                                        // The exact-type comparison lets a bare
                                                        // NetworkPacket through with no subtype field
                                                        // written. It then goes out as an empty message,
                                                        // which ReadNetworkPacket turns back into a base
                                                        // instance. Any other runtime type that matched none
                                                        // of the tests above throws instead of being written
                                                        // as if it were the base.
                                                        if (value.GetType() != typeof(Apocalypse.Services.Network.NetworkPacket))
                                                        {
                                                            // The exception names both the expected base type
                                                            // and the actual runtime type, which points to the
                                                            // subtype that has no branch here.
                                                            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.NetworkPacket), value.GetType());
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
        /// <summary>
        /// Rebuilds a packet from the fields of one message, picking the concrete type from the
        /// field number, 100 to 111 without 105, and reading the nested body with the matching
        /// subtype reader. The value argument may be null or an existing instance to read into. The
        /// result can be a different object from the one passed in, so callers must use the return
        /// value. The result is never null: when no object was produced, a base NetworkPacket is
        /// created before returning.
        /// </summary>
        private static Apocalypse.Services.Network.NetworkPacket ReadNetworkPacket(Apocalypse.Services.Network.NetworkPacket value, ProtoBuf.ProtoReader reader)
        {
            int field;
            // ReadFieldHeader returns the next field number and returns 0 at the end of the
            // current message or sub-item, which ends the loop. Fields are handled in wire order,
            // and any number may appear more than once.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 100)
                {
                    // An existing object of another type cannot hold this subtype. An example is a
                    // base NetworkPacket created earlier for an unknown field. In that case a new
                    // BattleSessionPacket replaces it. A null value skips this step, and so does
                    // one that is already a BattleSessionPacket; that one is read into in place,
                    // so repeated field 100 entries merge into a single object.
                    if (value != null && !(value is Apocalypse.Services.Network.BattleSessionPacket))
                    {
                        var created = new Apocalypse.Services.Network.BattleSessionPacket { };
                        // NoteObject registers the new instance with the reader before it is
                        // filled. Every branch does this for each object it creates.
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        // Merge carries the data already held by the old instance into the new one
                        // and returns it. As a result, fields read before the type changed are
                        // kept rather than lost.
                        value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                    }

                    // When value was null, this cast yields null, and that null is what
                    // ReadBattleSessionPacket receives as its target.
                    var target = (Apocalypse.Services.Network.BattleSessionPacket)value;
                    // The sub-item token limits the nested read to the length written by the
                    // writer. Passing it back to EndSubItem afterwards returns the reader to the
                    // outer message, so the next ReadFieldHeader continues at this level.
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    var result = PacketSerializer.ReadBattleSessionPacket(target, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // Whatever the subtype reader returned becomes the current value, so a later
                    // field in this loop works on that object rather than the one passed in.
                    value = result;
                }
                else
                {
                    if (field == 101)
                    {
                        // Same replacement rule as for field 100: only a non-null value of another
                        // type is swapped for a new TempMessagePacket.
                        if (value != null && !(value is Apocalypse.Services.Network.TempMessagePacket))
                        {
                            var created = new Apocalypse.Services.Network.TempMessagePacket { };
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }

                        var target = (Apocalypse.Services.Network.TempMessagePacket)value;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = PacketSerializer.ReadTempMessagePacket(target, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                    }
                    else
                    {
                        if (field == 102)
                        {
                            // Field 102 maps to MatchmakingPacket. The Merge step keeps data read
                            // into an earlier object of another type.
                            if (value != null && !(value is Apocalypse.Services.Network.MatchmakingPacket))
                            {
                                var created = new Apocalypse.Services.Network.MatchmakingPacket { };
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                            }

                            var target = (Apocalypse.Services.Network.MatchmakingPacket)value;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            var result = PacketSerializer.ReadMatchmakingPacket(target, reader);
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            value = result;
                        }
                        else
                        {
                            if (field == 103)
                            {
                                // Field 103 maps to BattleInvitationPacket, mirroring the write
                                // side.
                                if (value != null && !(value is Apocalypse.Services.Network.BattleInvitationPacket))
                                {
                                    var created = new Apocalypse.Services.Network.BattleInvitationPacket { };
                                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                                    value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                }

                                var target = (Apocalypse.Services.Network.BattleInvitationPacket)value;
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                var result = PacketSerializer.ReadBattleInvitationPacket(target, reader);
                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                value = result;
                            }
                            else
                            {
                                if (field == 104)
                                {
                                    // Field 104 maps to TickPacket. For example, if field 104
                                    // arrives after an unknown field created a base packet, that
                                    // base is replaced by a TickPacket through Merge before the
                                    // nested body is read.
                                    if (value != null && !(value is Apocalypse.Services.Network.TickPacket))
                                    {
                                        var created = new Apocalypse.Services.Network.TickPacket { };
                                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                                        value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                    }

                                    var target = (Apocalypse.Services.Network.TickPacket)value;
                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                    var result = PacketSerializer.ReadTickPacket(target, reader);
                                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                    value = result;
                                }
                                else
                                {
                                    // After 104 the next handled number is 106. A 105 at this
                                    // level falls through to the skip branch below.
                                    if (field == 106)
                                    {
                                        if (value != null && !(value is Apocalypse.Services.Network.SynchronizeBattleStartPacket))
                                        {
                                            var created = new Apocalypse.Services.Network.SynchronizeBattleStartPacket { };
                                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                                            value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                        }

                                        var target = (Apocalypse.Services.Network.SynchronizeBattleStartPacket)value;
                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                        var result = PacketSerializer.ReadSynchronizeBattleStartPacket(target, reader);
                                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                        value = result;
                                    }
                                    else
                                    {
                                        if (field == 107)
                                        {
                                            // Field 107 maps to DumpBattleStatePacket.
                                            if (value != null && !(value is Apocalypse.Services.Network.DumpBattleStatePacket))
                                            {
                                                var created = new Apocalypse.Services.Network.DumpBattleStatePacket { };
                                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                                value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                            }

                                            var target = (Apocalypse.Services.Network.DumpBattleStatePacket)value;
                                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                            var result = PacketSerializer.ReadDumpBattleStatePacket(target, reader);
                                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                            value = result;
                                        }
                                        else
                                        {
                                            if (field == 108)
                                            {
                                                // Field 108 maps to StartDumpingSessionPacket.
                                                if (value != null && !(value is Apocalypse.Services.Network.StartDumpingSessionPacket))
                                                {
                                                    var created = new Apocalypse.Services.Network.StartDumpingSessionPacket { };
                                                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                                                    value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                                }

                                                var target = (Apocalypse.Services.Network.StartDumpingSessionPacket)value;
                                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                var result = PacketSerializer.ReadStartDumpingSessionPacket(target, reader);
                                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                value = result;
                                            }
                                            else
                                            {
                                                if (field == 109)
                                                {
                                                    // Field 109 maps to ErrorStatesAreOutOfSyncPacket.
                                                    if (value != null && !(value is Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket))
                                                    {
                                                        var created = new Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket { };
                                                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                                                        value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                                    }

                                                    var target = (Apocalypse.Services.Network.ErrorStatesAreOutOfSyncPacket)value;
                                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                    var result = PacketSerializer.ReadErrorStatesAreOutOfSyncPacket(target, reader);
                                                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                    value = result;
                                                }
                                                else
                                                {
                                                    if (field == 110)
                                                    {
                                                        // Field 110 maps to DumpBattleRaycastPacket.
                                                        if (value != null && !(value is Apocalypse.Services.Network.DumpBattleRaycastPacket))
                                                        {
                                                            var created = new Apocalypse.Services.Network.DumpBattleRaycastPacket { };
                                                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                                                            value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                                        }

                                                        var target = (Apocalypse.Services.Network.DumpBattleRaycastPacket)value;
                                                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                        var result = PacketSerializer.ReadDumpBattleRaycastPacket(target, reader);
                                                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                        value = result;
                                                    }
                                                    else
                                                    {
                                                        if (field == 111)
                                                        {
                                                            // Field 111 maps to GameSessionStatePacket. Like the
                                                            // other subtypes, the new instance is cast back to
                                                            // NetworkPacket after Merge.
                                                            if (value != null && !(value is Apocalypse.NetClient.Messages.Game.GameSessionStatePacket))
                                                            {
                                                                var created = new Apocalypse.NetClient.Messages.Game.GameSessionStatePacket { };
                                                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                                                value = (Apocalypse.Services.Network.NetworkPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                                            }

                                                            var target = (Apocalypse.NetClient.Messages.Game.GameSessionStatePacket)value;
                                                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                                            var result = PacketSerializer.ReadGameSessionStatePacket(target, reader);
                                                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                                            value = result;
                                                        }
                                                        else
                                                        {
                                                            // Any field number not handled above still needs an
                                                            // object to exist. A base NetworkPacket is made only
                                                            // when there is none yet; if a known field follows
                                                            // later, the branches above swap this base for the
                                                            // right subtype through Merge.
                                                            if (value == null)
                                                            {
                                                                var created = new Apocalypse.Services.Network.NetworkPacket { };
                                                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                                                value = created;
                                                            }

                                                            // SkipField consumes the unread field's payload
                                                            // according to its wire type, so the loop lands on
                                                            // the next header. Without it, the payload bytes
                                                            // would be read as the next field header.
                                                            reader.SkipField();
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
            // This covers a message with no fields at all, such as the empty body written for a
            // bare NetworkPacket. It also covers a subtype reader that handed back null. Either
            // way the caller receives a base NetworkPacket.
            if (value == null)
            {
                var created = new Apocalypse.Services.Network.NetworkPacket { };
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }

            return value;
        }
        /// <summary>
        /// Second-level dispatch for battle session packets, using the same scheme as
        /// WriteNetworkPacket: one length-delimited field numbered 101 to 105 names the subtype,
        /// and its body is nested inside. These numbers live inside the field-100 sub-item written
        /// by WriteNetworkPacket, so they do not collide with the outer numbers 101 to 104. As
        /// before, the first matching test wins, a bare BattleSessionPacket writes nothing, other
        /// types throw, and a null value reaches GetType.
        /// </summary>
        private static void WriteBattleSessionPacket(Apocalypse.Services.Network.BattleSessionPacket value, ProtoBuf.ProtoWriter writer)
        {
            var battleCommand = value as Apocalypse.Services.Network.BattleCommandPacket;
            if (value is Apocalypse.Services.Network.BattleCommandPacket)
            {
                // Field 101 here marks a BattleCommandPacket. ReadBattleSessionPacket maps 101
                // back to that type.
                ProtoBuf.ProtoWriter.WriteFieldHeader(101, ProtoBuf.WireType.String, writer);
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                PacketSerializer.WriteBattleCommandPacket(battleCommand, writer);
                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                var requestRandomSynchronization = value as Apocalypse.Services.Network.RequestRandomSynchronizationPacket;
                if (value is Apocalypse.Services.Network.RequestRandomSynchronizationPacket)
                {
                    // Field 102 marks a RequestRandomSynchronizationPacket.
                    ProtoBuf.ProtoWriter.WriteFieldHeader(102, ProtoBuf.WireType.String, writer);
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    PacketSerializer.WriteRequestRandomSynchronizationPacket(requestRandomSynchronization, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
                else
                {
                    var randomSynchronizationResponse = value as Apocalypse.Services.Network.RandomSynchronizationResponsePacket;
                    if (value is Apocalypse.Services.Network.RandomSynchronizationResponsePacket)
                    {
                        // Field 103 marks a RandomSynchronizationResponsePacket.
                        ProtoBuf.ProtoWriter.WriteFieldHeader(103, ProtoBuf.WireType.String, writer);
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                        PacketSerializer.WriteRandomSynchronizationResponsePacket(randomSynchronizationResponse, writer);
                        ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                    }
                    else
                    {
                        var verifyClientRandom = value as Apocalypse.Services.Network.VerifyClientRandomPacket;
                        if (value is Apocalypse.Services.Network.VerifyClientRandomPacket)
                        {
                            // Field 104 marks a VerifyClientRandomPacket.
                            ProtoBuf.ProtoWriter.WriteFieldHeader(104, ProtoBuf.WireType.String, writer);
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                            PacketSerializer.WriteVerifyClientRandomPacket(verifyClientRandom, writer);
                            ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                        }
                        else
                        {
                            var playerLeftBattleSession = value as Apocalypse.Services.Network.PlayerLeftBattleSessionPacket;
                            if (value is Apocalypse.Services.Network.PlayerLeftBattleSessionPacket)
                            {
                                // Field 105 marks a PlayerLeftBattleSessionPacket. This level does
                                // use 105, unlike WriteNetworkPacket.
                                ProtoBuf.ProtoWriter.WriteFieldHeader(105, ProtoBuf.WireType.String, writer);
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                                PacketSerializer.WritePlayerLeftBattleSessionPacket(playerLeftBattleSession, writer);
                                ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                            }
                            else
                            {
                                // A plain BattleSessionPacket passes with no subtype field, so its
                                // sub-item is empty. ReadBattleSessionPacket then returns a base
                                // BattleSessionPacket for it.
                                if (value.GetType() != typeof(Apocalypse.Services.Network.BattleSessionPacket))
                                {
                                    // The exception names BattleSessionPacket as the expected
                                    // base, separating it from the NetworkPacket-level check in
                                    // WriteNetworkPacket.
                                    ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Apocalypse.Services.Network.BattleSessionPacket), value.GetType());
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors ReadNetworkPacket one level down and reads subtypes 101 to 105. When called from
        /// the field-100 branch, the reader is inside that sub-item, so this loop stops at the
        /// sub-item's end rather than at the end of the whole packet. The value passed in is either
        /// null or already a BattleSessionPacket, because the caller replaces other types first.
        /// The result is never null.
        /// </summary>
        private static Apocalypse.Services.Network.BattleSessionPacket ReadBattleSessionPacket(Apocalypse.Services.Network.BattleSessionPacket value, ProtoBuf.ProtoReader reader)
        {
            int field;
            // The loop returns 0 at the end of the enclosing sub-item, so only the fields nested
            // under the outer field 100 are seen here.
            while ((field = reader.ReadFieldHeader()) > 0)
            {
                if (field == 101)
                {
                    // Only a non-null BattleSessionPacket that is not a BattleCommandPacket is
                    // replaced. For example, a base BattleSessionPacket created after an unknown
                    // field becomes a BattleCommandPacket here, with Merge carrying over its data.
                    if (value != null && !(value is Apocalypse.Services.Network.BattleCommandPacket))
                    {
                        var created = new Apocalypse.Services.Network.BattleCommandPacket { };
                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                        value = (Apocalypse.Services.Network.BattleSessionPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                    }

                    // A null value stays null through this cast and is handed to
                    // ReadBattleCommandPacket as its target.
                    var target = (Apocalypse.Services.Network.BattleCommandPacket)value;
                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                    var result = PacketSerializer.ReadBattleCommandPacket(target, reader);
                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                    // The subtype reader's result becomes the current value for any later field,
                    // and it is what gets returned.
                    value = result;
                }
                else
                {
                    if (field == 102)
                    {
                        // Field 102 maps to RequestRandomSynchronizationPacket, with the same
                        // replacement rule.
                        if (value != null && !(value is Apocalypse.Services.Network.RequestRandomSynchronizationPacket))
                        {
                            var created = new Apocalypse.Services.Network.RequestRandomSynchronizationPacket { };
                            ProtoBuf.ProtoReader.NoteObject(created, reader);
                            value = (Apocalypse.Services.Network.BattleSessionPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                        }

                        var target = (Apocalypse.Services.Network.RequestRandomSynchronizationPacket)value;
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                        var result = PacketSerializer.ReadRequestRandomSynchronizationPacket(target, reader);
                        ProtoBuf.ProtoReader.EndSubItem(token, reader);
                        value = result;
                    }
                    else
                    {
                        if (field == 103)
                        {
                            // Field 103 maps to RandomSynchronizationResponsePacket.
                            if (value != null && !(value is Apocalypse.Services.Network.RandomSynchronizationResponsePacket))
                            {
                                var created = new Apocalypse.Services.Network.RandomSynchronizationResponsePacket { };
                                ProtoBuf.ProtoReader.NoteObject(created, reader);
                                value = (Apocalypse.Services.Network.BattleSessionPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                            }

                            var target = (Apocalypse.Services.Network.RandomSynchronizationResponsePacket)value;
                            ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                            var result = PacketSerializer.ReadRandomSynchronizationResponsePacket(target, reader);
                            ProtoBuf.ProtoReader.EndSubItem(token, reader);
                            value = result;
                        }
                        else
                        {
                            if (field == 104)
                            {
                                // Field 104 maps to VerifyClientRandomPacket.
                                if (value != null && !(value is Apocalypse.Services.Network.VerifyClientRandomPacket))
                                {
                                    var created = new Apocalypse.Services.Network.VerifyClientRandomPacket { };
                                    ProtoBuf.ProtoReader.NoteObject(created, reader);
                                    value = (Apocalypse.Services.Network.BattleSessionPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                }

                                var target = (Apocalypse.Services.Network.VerifyClientRandomPacket)value;
                                ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                var result = PacketSerializer.ReadVerifyClientRandomPacket(target, reader);
                                ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                value = result;
                            }
                            else
                            {
                                if (field == 105)
                                {
                                    // Field 105 maps to PlayerLeftBattleSessionPacket.
                                    if (value != null && !(value is Apocalypse.Services.Network.PlayerLeftBattleSessionPacket))
                                    {
                                        var created = new Apocalypse.Services.Network.PlayerLeftBattleSessionPacket { };
                                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                                        value = (Apocalypse.Services.Network.BattleSessionPacket)ProtoBuf.ProtoReader.Merge(reader, value, created);
                                    }

                                    var target = (Apocalypse.Services.Network.PlayerLeftBattleSessionPacket)value;
                                    ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(reader);
                                    var result = PacketSerializer.ReadPlayerLeftBattleSessionPacket(target, reader);
                                    ProtoBuf.ProtoReader.EndSubItem(token, reader);
                                    value = result;
                                }
                                else
                                {
                                    // An unknown field still leaves a BattleSessionPacket behind
                                    // when none exists yet, so the caller never receives null.
                                    if (value == null)
                                    {
                                        var created = new Apocalypse.Services.Network.BattleSessionPacket { };
                                        ProtoBuf.ProtoReader.NoteObject(created, reader);
                                        value = created;
                                    }

                                    // Skipping the payload keeps the reader aligned on the next
                                    // header inside this sub-item.
                                    reader.SkipField();
                                }
                            }
                        }
                    }
                }
            }
            // An empty sub-item, as written for a bare BattleSessionPacket, never enters the loop.
            // It ends here as a new base instance, which the caller in ReadNetworkPacket stores as
            // its current value.
            if (value == null)
            {
                var created = new Apocalypse.Services.Network.BattleSessionPacket { };
                ProtoBuf.ProtoReader.NoteObject(created, reader);
                value = created;
            }

            return value;
        }
    }
