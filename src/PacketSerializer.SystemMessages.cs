  /*
   * Decodes bot tuning settings from protobuf-net streams, and encodes and decodes a family of
   * system messages (heartbeat, ping, pong, wrapper) that share one base type. Every reader loops
   * over field headers until the current message or sub-item ends. It either fills the instance it
   * was given or creates one lazily on the first field, and registers each new object with the
   * reader through NoteObject. The base-type writer picks a subtype branch and wraps that
   * subtype's fields in a length-delimited sub-item under field numbers 100 to 103. The base-type
   * reader mirrors this: the field number selects the subtype, and the matching subtype reader
   * runs between StartSubItem and EndSubItem. Scalar fields overwrite what the instance already
   * holds, while repeated fields are appended to its existing arrays.
   */
  using global::System;
  
  public sealed partial class PacketSerializer : global::ProtoBuf.Meta.TypeModel {
    /// <summary>
    /// Merges one ActiveBotSettings message into instance, or into a new object if instance is
    /// null. Field numbers 1 to 30 map to properties, and each scalar field overwrites the property
    /// when it appears, so a later duplicate of the same field wins. Repeated fields 20, 28 and 30
    /// grow the existing arrays instead of replacing them. Properties whose fields are absent keep
    /// whatever value the passed instance or the default constructor gave them.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings ReadActiveBotSettings(global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings instance, global::ProtoBuf.ProtoReader source) {
      int num;
      // ReadFieldHeader returns zero or less at the end of the current message or sub-item, so the
      // loop never reads past the bounds of this object.
      while ((num = source.ReadFieldHeader()) > 0) {
        switch (num) {
          case 1:
            // Each case creates the object only when it first needs one, and registers it with the
            // reader straight after construction so the reader knows the object being built.
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // Integer settings are read with ReadInt32 and decimal ones with ReadSingle. The
            // reader call must match the type the writer used for that field number, or the value
            // is misread.
            int tmpEnemyBotTicksToStartRetreat = source.ReadInt32();
            instance.EnemyBotTicksToStartRetreat = tmpEnemyBotTicksToStartRetreat;
            break;
          case 2:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpEnemyBotTicksToCompleteRetreat = source.ReadInt32();
            instance.EnemyBotTicksToCompleteRetreat = tmpEnemyBotTicksToCompleteRetreat;
            break;
          case 3:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpEnemyRangeUnderstandEnemyGoesToMe = source.ReadInt32();
            instance.EnemyRangeUnderstandEnemyGoesToMe = tmpEnemyRangeUnderstandEnemyGoesToMe;
            break;
          case 4:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // Float fields go through ReadSingle, the same reader call used for every float
            // setting in this method.
            float tmpEnemyTakeRandomPositionWhenEnemyGoesToMe = source.ReadSingle();
            instance.EnemyTakeRandomPositionWhenEnemyGoesToMe = tmpEnemyTakeRandomPositionWhenEnemyGoesToMe;
            break;
          case 5:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpEnemyChooseMinDistanceToAttack = source.ReadSingle();
            instance.EnemyChooseMinDistanceToAttack = tmpEnemyChooseMinDistanceToAttack;
            break;
          case 6:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpEnemyMaxDistanceToAttackCorrectingGrid = source.ReadSingle();
            instance.EnemyMaxDistanceToAttackCorrectingGrid = tmpEnemyMaxDistanceToAttackCorrectingGrid;
            break;
          case 7:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpEnemyAttemptsToFindGoodPlaceToAttack = source.ReadInt32();
            instance.EnemyAttemptsToFindGoodPlaceToAttack = tmpEnemyAttemptsToFindGoodPlaceToAttack;
            break;
          case 8:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpRetreatCenterToSearchRelativeToAttackVector = source.ReadSingle();
            instance.RetreatCenterToSearchRelativeToAttackVector = tmpRetreatCenterToSearchRelativeToAttackVector;
            break;
          case 9:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpRetreatRadiusToSearchRelativeToAttackVector = source.ReadSingle();
            instance.RetreatRadiusToSearchRelativeToAttackVector = tmpRetreatRadiusToSearchRelativeToAttackVector;
            break;
          case 10:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpRetreatAttemptsToFindSafePlace = source.ReadInt32();
            instance.RetreatAttemptsToFindSafePlace = tmpRetreatAttemptsToFindSafePlace;
            break;
          case 11:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpFriendTicksToStartRetreat = source.ReadInt32();
            instance.FriendTicksToStartRetreat = tmpFriendTicksToStartRetreat;
            break;
          case 12:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpFriendTicksToCompleteRetreat = source.ReadInt32();
            instance.FriendTicksToCompleteRetreat = tmpFriendTicksToCompleteRetreat;
            break;
          case 13:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpFriendRangeUnderstandEnemyGoesToMe = source.ReadInt32();
            instance.FriendRangeUnderstandEnemyGoesToMe = tmpFriendRangeUnderstandEnemyGoesToMe;
            break;
          case 14:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpFriendRangeToFindNewEnemy = source.ReadInt32();
            instance.FriendRangeToFindNewEnemy = tmpFriendRangeToFindNewEnemy;
            break;
          case 15:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpFriendBotFriendlyDistance = source.ReadSingle();
            instance.FriendBotFriendlyDistance = tmpFriendBotFriendlyDistance;
            break;
          case 16:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpFriendDetectEnemyDistance = source.ReadSingle();
            instance.FriendDetectEnemyDistance = tmpFriendDetectEnemyDistance;
            break;
          case 17:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpFriendMinDistanceToPlayerUnit = source.ReadSingle();
            instance.FriendMinDistanceToPlayerUnit = tmpFriendMinDistanceToPlayerUnit;
            break;
          case 18:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpFriendMaxDistanceFromPlayerUnit = source.ReadSingle();
            instance.FriendMaxDistanceFromPlayerUnit = tmpFriendMaxDistanceFromPlayerUnit;
            break;
          case 19:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpFriendAttemptsToFindProtectionPlace = source.ReadInt32();
            instance.FriendAttemptsToFindProtectionPlace = tmpFriendAttemptsToFindProtectionPlace;
            break;
          case 20:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // Field 20 is a repeated message field of BotCommandDelayData entries. The current
            // array is kept so that the new entries are appended to it rather than replacing it.
            var oldVal20 = instance.BaseDelayForBotLevels;
            global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData> newVal20 = new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData>();
            int field20 = source.FieldNumber;
            // Each entry is a length-delimited sub-item. It is read with a null instance, so every
            // element is a fresh BotCommandDelayData, and EndSubItem must follow so the reader
            // resumes just after that entry.
            do {
              var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
              var tmpBaseDelayForBotLevels = ReadBotCommandDelayData(null, source);
              global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
              newVal20.Add(tmpBaseDelayForBotLevels);
            } while (source.TryReadFieldHeader(field20));
            int oldLen20 = oldVal20 == null ? 0 : oldVal20.Length;
            int count20 = newVal20.Count;
            // Appending builds a new array sized old length plus new count. For example, 2
            // existing entries and 3 read here give an array of 5, with the old entries at indexes
            // 0 to 1 and the new ones at 2 to 4. Field 20 appearing in two separate runs therefore
            // concatenates both runs.
            int tmpBaseDelayForBotLevels_res20 = oldLen20 + count20;
            global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData[] tmpBaseDelayForBotLevels_arr20 = new global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData[tmpBaseDelayForBotLevels_res20];
            // When the old array is null its length counts as zero and nothing is copied, so the
            // result holds only the entries just read.
            if (oldLen20 != 0) oldVal20.CopyTo(tmpBaseDelayForBotLevels_arr20, 0);
            newVal20.CopyTo(tmpBaseDelayForBotLevels_arr20, oldLen20);
            var tmpBaseDelayForBotLevels20 = tmpBaseDelayForBotLevels_arr20;
            if (tmpBaseDelayForBotLevels20 != null) {
              instance.BaseDelayForBotLevels = tmpBaseDelayForBotLevels20;
            }
            break;
          case 21:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpApmWeightForMoveCommand = source.ReadInt32();
            instance.ApmWeightForMoveCommand = tmpApmWeightForMoveCommand;
            break;
          case 22:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpApmWeightForAttackCommand = source.ReadInt32();
            instance.ApmWeightForAttackCommand = tmpApmWeightForAttackCommand;
            break;
          case 23:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpApmWeightForUnitSkill = source.ReadInt32();
            instance.ApmWeightForUnitSkill = tmpApmWeightForUnitSkill;
            break;
          case 24:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpMaxPlayerEfficiencyLevel = source.ReadInt32();
            instance.MaxPlayerEfficiencyLevel = tmpMaxPlayerEfficiencyLevel;
            break;
          case 25:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpApmMeasureInterval = source.ReadSingle();
            instance.ApmMeasureInterval = tmpApmMeasureInterval;
            break;
          case 26:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpApmForLevel2 = source.ReadSingle();
            instance.ApmForLevel2 = tmpApmForLevel2;
            break;
          case 27:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            float tmpApmForLevel3 = source.ReadSingle();
            instance.ApmForLevel3 = tmpApmForLevel3;
            break;
          case 28:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // Field 28 follows the same append-to-existing-array scheme as field 20, this time for
            // TeammateDelayForBotLevels.
            var oldVal28 = instance.TeammateDelayForBotLevels;
            global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData> newVal28 = new global::System.Collections.Generic.List<global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData>();
            int field28 = source.FieldNumber;
            do {
              var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
              // Each teammate delay entry is decoded into a new object, because null is passed as
              // the instance.
              var tmpTeammateDelayForBotLevels = ReadBotCommandDelayData(null, source);
              global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
              newVal28.Add(tmpTeammateDelayForBotLevels);
            } while (source.TryReadFieldHeader(field28));
            int oldLen28 = oldVal28 == null ? 0 : oldVal28.Length;
            int count28 = newVal28.Count;
            // Example: a null TeammateDelayForBotLevels plus 4 entries read gives a 4-element
            // array, with the new entries starting at index 0.
            int tmpTeammateDelayForBotLevels_res28 = oldLen28 + count28;
            global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData[] tmpTeammateDelayForBotLevels_arr28 = new global::Apocalypse.NetClient.Models.Settings.BotCommandDelayData[tmpTeammateDelayForBotLevels_res28];
            if (oldLen28 != 0) oldVal28.CopyTo(tmpTeammateDelayForBotLevels_arr28, 0);
            newVal28.CopyTo(tmpTeammateDelayForBotLevels_arr28, oldLen28);
            var tmpTeammateDelayForBotLevels28 = tmpTeammateDelayForBotLevels_arr28;
            if (tmpTeammateDelayForBotLevels28 != null) {
              instance.TeammateDelayForBotLevels = tmpTeammateDelayForBotLevels28;
            }
            break;
          case 29:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpFriendlyBotLevel = source.ReadInt32();
            instance.FriendlyBotLevel = tmpFriendlyBotLevel;
            break;
          case 30:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // Field 30 is a repeated float. It may arrive packed or unpacked, and both encodings
            // feed the same temporary list before being appended to the existing array.
            var oldVal30 = instance.ApmForEnemyBotLevels;
            float[] newVal30;
            var tmpApmForEnemyBotLevels30 = new global::System.Collections.Generic.List<float>();
                // A length-delimited wire type means the packed form, where one sub-item holds
                // back-to-back fixed32 floats. HasSubValue keeps the loop going while bytes remain
                // inside that sub-item.
                if (source.WireType == global::ProtoBuf.WireType.String)
                {
                    var tok = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Fixed32, source))
                        tmpApmForEnemyBotLevels30.Add(source.ReadSingle());
                    global::ProtoBuf.ProtoReader.EndSubItem(tok, source);
                }
                else
                {
                    // In the unpacked form each float has its own header with field number 30.
                    // Consecutive ones are gathered the same way as the message entries above.
                    int field30 = source.FieldNumber;
                    do
                    {
                        tmpApmForEnemyBotLevels30.Add(source.ReadSingle());
                    } while (source.TryReadFieldHeader(field30));
                }
            int oldLen30 = oldVal30 == null ? 0 : oldVal30.Length;
            int count30 = tmpApmForEnemyBotLevels30.Count;
            // Example: an existing array of 3 levels plus a packed block of 2 floats gives 5
            // values, with the old ones kept first.
            int tmpApmForEnemyBotLevels_res30 = oldLen30 + count30;
            var tmpApmForEnemyBotLevels_arr30 = new float[tmpApmForEnemyBotLevels_res30];
            if (oldLen30 != 0) oldVal30.CopyTo(tmpApmForEnemyBotLevels_arr30, 0);
            tmpApmForEnemyBotLevels30.CopyTo(tmpApmForEnemyBotLevels_arr30, oldLen30);
            newVal30 = tmpApmForEnemyBotLevels_arr30;
            if (newVal30 != null) {
              instance.ApmForEnemyBotLevels = newVal30;
            }
            break;
          // Unknown field numbers are skipped rather than rejected, so settings written with extra
          // fields still decode. The instance is still created, so a message made only of unknown
          // fields yields a non-null object.
          default:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            source.SkipField();
            break;
        }
      }
      // An empty message never enters the loop body. Creating the object here guarantees the
      // caller gets an instance with constructor defaults instead of null.
      if (instance == null) {
        instance = new global::Apocalypse.NetClient.Models.Settings.ActiveBotSettings();
        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
      }
      return instance;
    }
    
    /// <summary>
    /// Encodes a system message by its runtime subtype. Each known subtype is written as a nested
    /// length-delimited sub-item under its own field number from 100 to 103, and the subtype writer
    /// fills in the inner fields.
    /// </summary>
    private static void WriteASystemMessage(global::Apocalypse.NetClient.Models.System.ASystemMessage instance, global::ProtoBuf.ProtoWriter dest) {
      // The is checks run in order and also match derived types. A type derived from PingMessage
      // would take the Ping branch, and WritePingMessage would then throw, because it requires the
      // exact type.
      if (instance is global::Apocalypse.NetClient.Models.System.HeartbeatMessage tmpHeartbeatMessage) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
        // StartSubItem and EndSubItem bracket the subtype's fields so that the length prefix
        // covers exactly what the subtype writer emits. Each writer call must stay between this
        // pair.
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        WriteHeartbeatMessage(tmpHeartbeatMessage, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
      } else if (instance is global::Apocalypse.NetClient.Models.System.PingMessage tmpPingMessage) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(101, global::ProtoBuf.WireType.String, dest);
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        WritePingMessage(tmpPingMessage, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
      } else if (instance is global::Apocalypse.NetClient.Models.System.PongMessage tmpPongMessage) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(102, global::ProtoBuf.WireType.String, dest);
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        WritePongMessage(tmpPongMessage, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
      } else if (instance is global::Apocalypse.NetClient.Models.System.SystemMessageWrapper tmpSystemMessageWrapper) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(103, global::ProtoBuf.WireType.String, dest);
        var tok = global::ProtoBuf.ProtoWriter.StartSubItem(null, dest);
        WriteSystemMessageWrapper(tmpSystemMessageWrapper, dest);
        global::ProtoBuf.ProtoWriter.EndSubItem(tok, dest);
      } else if (((object)instance).GetType() != typeof(global::Apocalypse.NetClient.Models.System.ASystemMessage)) {
        global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.System.ASystemMessage), instance.GetType());
      }
    }
    
    /// <summary>
    /// Decodes a system message whose concrete type comes from the field number: 100 heartbeat, 101
    /// ping, 102 pong, 103 wrapper. The subtype reader's result replaces instance, so the returned
    /// object has the subtype of the last subtype field read.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.System.ASystemMessage ReadASystemMessage(global::Apocalypse.NetClient.Models.System.ASystemMessage instance, global::ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) {
        switch (num) {
          case 100:
            // When the caller passed an instance of a different subtype, a new HeartbeatMessage is
            // built and the reader's Merge step moves the existing object's state into it. A null
            // instance or an existing HeartbeatMessage skips this step.
            if (instance is not null and not global::Apocalypse.NetClient.Models.System.HeartbeatMessage) {
              var newHeartbeatMessage100 = new global::Apocalypse.NetClient.Models.System.HeartbeatMessage();
              global::ProtoBuf.ProtoReader.NoteObject(newHeartbeatMessage100, source);
              instance = (global::Apocalypse.NetClient.Models.System.ASystemMessage)global::ProtoBuf.ProtoReader.Merge(source, instance, newHeartbeatMessage100);
            }
            // If instance is null this cast yields null, and ReadHeartbeatMessage then creates the
            // object itself, so no separate creation step is needed for the null case.
            var tmpHeartbeatMessage100 = (global::Apocalypse.NetClient.Models.System.HeartbeatMessage)instance;
            // The subtype's fields sit inside a nested sub-item. The reader must be positioned
            // inside it before the subtype reader runs and closed with EndSubItem afterwards, or
            // the outer loop would read the inner fields as its own.
            var tok100 = global::ProtoBuf.ProtoReader.StartSubItem(source);
            instance = ReadHeartbeatMessage(tmpHeartbeatMessage100, source);
            global::ProtoBuf.ProtoReader.EndSubItem(tok100, source);
            break;
          case 101:
            // Same subtype switch as field 100, but for PingMessage. A prior HeartbeatMessage
            // instance, for example, is replaced by a new PingMessage produced through Merge.
            if (instance is not null and not global::Apocalypse.NetClient.Models.System.PingMessage) {
              var newPingMessage101 = new global::Apocalypse.NetClient.Models.System.PingMessage();
              global::ProtoBuf.ProtoReader.NoteObject(newPingMessage101, source);
              instance = (global::Apocalypse.NetClient.Models.System.ASystemMessage)global::ProtoBuf.ProtoReader.Merge(source, instance, newPingMessage101);
            }
            var tmpPingMessage101 = (global::Apocalypse.NetClient.Models.System.PingMessage)instance;
            var tok101 = global::ProtoBuf.ProtoReader.StartSubItem(source);
            instance = ReadPingMessage(tmpPingMessage101, source);
            global::ProtoBuf.ProtoReader.EndSubItem(tok101, source);
            break;
          case 102:
            // Pong follows the same pattern. An existing PongMessage passes through unchanged and
            // is filled in place by ReadPongMessage.
            if (instance is not null and not global::Apocalypse.NetClient.Models.System.PongMessage) {
              var newPongMessage102 = new global::Apocalypse.NetClient.Models.System.PongMessage();
              global::ProtoBuf.ProtoReader.NoteObject(newPongMessage102, source);
              instance = (global::Apocalypse.NetClient.Models.System.ASystemMessage)global::ProtoBuf.ProtoReader.Merge(source, instance, newPongMessage102);
            }
            var tmpPongMessage102 = (global::Apocalypse.NetClient.Models.System.PongMessage)instance;
            var tok102 = global::ProtoBuf.ProtoReader.StartSubItem(source);
            instance = ReadPongMessage(tmpPongMessage102, source);
            global::ProtoBuf.ProtoReader.EndSubItem(tok102, source);
            break;
          case 103:
            // The wrapper subtype uses the same creation, Merge and sub-item sequence, delegating
            // its inner fields to ReadSystemMessageWrapper.
            if (instance is not null and not global::Apocalypse.NetClient.Models.System.SystemMessageWrapper) {
              var newSystemMessageWrapper103 = new global::Apocalypse.NetClient.Models.System.SystemMessageWrapper();
              global::ProtoBuf.ProtoReader.NoteObject(newSystemMessageWrapper103, source);
              instance = (global::Apocalypse.NetClient.Models.System.ASystemMessage)global::ProtoBuf.ProtoReader.Merge(source, instance, newSystemMessageWrapper103);
            }
            var tmpSystemMessageWrapper103 = (global::Apocalypse.NetClient.Models.System.SystemMessageWrapper)instance;
            var tok103 = global::ProtoBuf.ProtoReader.StartSubItem(source);
            instance = ReadSystemMessageWrapper(tmpSystemMessageWrapper103, source);
            global::ProtoBuf.ProtoReader.EndSubItem(tok103, source);
            break;
          // The base type is never constructed here. An unknown field arriving before any subtype
          // field, with no instance supplied, throws rather than building an object.
          default:
            if (instance == null) {
              global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.NetClient.Models.System.ASystemMessage));
            }
            source.SkipField();
            break;
        }
      }
      // A message with no fields at all, such as an empty payload with a null instance, reaches
      // this point with nothing decoded and throws. No subtype can be chosen without one of the
      // fields 100 to 103.
      if (instance == null) {
        global::ProtoBuf.Meta.TypeModel.ThrowCannotCreateInstance(typeof(global::Apocalypse.NetClient.Models.System.ASystemMessage));
      }
      return instance;
    }
    
    /// <summary>
    /// HeartbeatMessage has no serialized fields, so only the exact-type check runs. The enclosing
    /// sub-item written by WriteASystemMessage ends up empty, and its presence under field 100 is
    /// the whole message.
    /// </summary>
    private static void WriteHeartbeatMessage(global::Apocalypse.NetClient.Models.System.HeartbeatMessage instance, global::ProtoBuf.ProtoWriter dest) {
      if (((object)instance).GetType() != typeof(global::Apocalypse.NetClient.Models.System.HeartbeatMessage)) {
        global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.System.HeartbeatMessage), instance.GetType());
      }
    }
    
    /// <summary>
    /// Every field is skipped, since heartbeat defines none. The loop still drains the sub-item so
    /// that EndSubItem in the caller finds the reader at its end.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.System.HeartbeatMessage ReadHeartbeatMessage(global::Apocalypse.NetClient.Models.System.HeartbeatMessage instance, global::ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) {
        switch (num) {
          default:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.HeartbeatMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            source.SkipField();
            break;
        }
      }
      // Because a heartbeat is normally empty, this is the usual path that creates the instance
      // when the caller supplied none.
      if (instance == null) {
        instance = new global::Apocalypse.NetClient.Models.System.HeartbeatMessage();
        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
      }
      return instance;
    }
    
    /// <summary>
    /// Writes the ping's two fields only when they differ from their defaults. For example,
    /// MessageId 7 with Nonce 0 writes only field 1, and a reader then leaves Nonce at its default
    /// of 0, so the round trip preserves the values.
    /// </summary>
    private static void WritePingMessage(global::Apocalypse.NetClient.Models.System.PingMessage instance, global::ProtoBuf.ProtoWriter dest) {
      if (((object)instance).GetType() != typeof(global::Apocalypse.NetClient.Models.System.PingMessage)) {
        global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.System.PingMessage), instance.GetType());
      }
      var tmpMessageId = instance.MessageId;
      if (tmpMessageId != default) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        // MessageId is written with WriteUInt32, so ReadPingMessage must read field 1 with
        // ReadUInt32 to get the same unsigned value back.
        global::ProtoBuf.ProtoWriter.WriteUInt32(tmpMessageId, dest);
      }
      var tmpNonce = instance.Nonce;
      if (tmpNonce != default) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        // Nonce is a signed int32 varint. A negative nonce is still written, only zero is omitted,
        // and ReadInt32 restores the sign on the read side.
        global::ProtoBuf.ProtoWriter.WriteInt32(tmpNonce, dest);
      }
    }
    
    /// <summary>
    /// Fills a PingMessage from its sub-item. Field 1 sets MessageId, field 2 sets Nonce, and a
    /// repeated field overwrites the earlier value, so the last one wins.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.System.PingMessage ReadPingMessage(global::Apocalypse.NetClient.Models.System.PingMessage instance, global::ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) {
        switch (num) {
          case 1:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.PingMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            uint tmpMessageId = source.ReadUInt32();
            instance.MessageId = tmpMessageId;
            break;
          case 2:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.PingMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpNonce = source.ReadInt32();
            instance.Nonce = tmpNonce;
            break;
          default:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.PingMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // Unknown fields inside a ping are skipped, which lets pings carrying extra fields
            // still decode their known values.
            source.SkipField();
            break;
        }
      }
      // A ping with both values at zero is written with no fields, so this branch produces a
      // PingMessage whose MessageId and Nonce are both 0.
      if (instance == null) {
        instance = new global::Apocalypse.NetClient.Models.System.PingMessage();
        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
      }
      return instance;
    }
    
    /// <summary>
    /// Same layout as the ping writer, with RequestMessageId in field 1 and Nonce in field 2. The
    /// numbers do not clash with the ping's, because each message sits in its own sub-item under a
    /// different outer field number.
    /// </summary>
    private static void WritePongMessage(global::Apocalypse.NetClient.Models.System.PongMessage instance, global::ProtoBuf.ProtoWriter dest) {
      if (((object)instance).GetType() != typeof(global::Apocalypse.NetClient.Models.System.PongMessage)) {
        global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Apocalypse.NetClient.Models.System.PongMessage), instance.GetType());
      }
      var tmpRequestMessageId = instance.RequestMessageId;
      if (tmpRequestMessageId != default) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteUInt32(tmpRequestMessageId, dest);
      }
      var tmpNonce = instance.Nonce;
      if (tmpNonce != default) {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(tmpNonce, dest);
      }
    }
    
    /// <summary>
    /// Mirrors ReadPingMessage for PongMessage. An absent field leaves the property at the value of
    /// the passed instance or at the constructor default.
    /// </summary>
    private static global::Apocalypse.NetClient.Models.System.PongMessage ReadPongMessage(global::Apocalypse.NetClient.Models.System.PongMessage instance, global::ProtoBuf.ProtoReader source) {
      int num;
      while ((num = source.ReadFieldHeader()) > 0) {
        switch (num) {
          case 1:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.PongMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            // RequestMessageId is read unsigned, matching WriteUInt32 in WritePongMessage.
            uint tmpRequestMessageId = source.ReadUInt32();
            instance.RequestMessageId = tmpRequestMessageId;
            break;
          case 2:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.PongMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            int tmpNonce = source.ReadInt32();
            instance.Nonce = tmpNonce;
            break;
          default:
            if (instance == null) {
              instance = new global::Apocalypse.NetClient.Models.System.PongMessage();
              global::ProtoBuf.ProtoReader.NoteObject(instance, source);
            }
            source.SkipField();
            break;
        }
      }
      // An empty pong sub-item, meaning both values were defaults when written, still yields a
      // PongMessage rather than null.
      if (instance == null) {
        instance = new global::Apocalypse.NetClient.Models.System.PongMessage();
        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
      }
      return instance;
    }
  }
