using Apocalypse.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Apocalypse.GameMenu.UI {
  public class LegacyGameMode {
    
    public string Name { get; set; }
    public string OutputName { get; set; }
    public int PlayerCanInviteFriends { get; set; }

    /// <summary>
    /// One entry per side, each being that side's player count; for example {2, 2} is two sides of
    /// two, and UIBattleButtonWidget sums it for the total.
    /// </summary>
    public int[] Slots { get; set; }

    public static readonly LegacyGameMode PracticeMode = new LegacyGameMode {
      Name = "practice",
      OutputName = "Practice",
      PlayerCanInviteFriends = 0,
      Slots = new[] {1, 1, 1}
    };
    public static readonly LegacyGameMode PvP1X1 = new LegacyGameMode {
      Name = "pvp_1v1",
      OutputName = "PvP 1x1",
      PlayerCanInviteFriends = 0,
      Slots = new[] {1, 1}
    };
    public static readonly LegacyGameMode PvP2X2 = new LegacyGameMode {
      Name = "pvp_2v2",
      OutputName = "PvP 2x2",
      PlayerCanInviteFriends = 1,
      Slots = new[] {2, 2}
    };

    private static readonly LegacyGameMode TempContainers2x2 = new LegacyGameMode {
      Name = "pvp_2v2_cont",
      PlayerCanInviteFriends = 1,
      Slots = new[] {2, 2}
    };

    /// <summary>
    /// Only Name is set, so Slots and OutputName stay null and PlayerCanInviteFriends is 0.
    /// </summary>
    private static readonly LegacyGameMode DebugCoreGameMode = new LegacyGameMode {
      Name = "technical",
    };

    private static readonly LegacyGameMode DebugBots1x1 = new LegacyGameMode {
      Name = "pvp_1v1_bots",
      PlayerCanInviteFriends = 0,
      Slots = new[] {1, 1}
    };

    public static readonly LegacyGameMode Bots2X2 = new LegacyGameMode {
      Name = "pvp_2v2_bots",
      OutputName = "PvBots 2x2",
      PlayerCanInviteFriends = 0,
      Slots = new[] {2, 2}
    };

    private static readonly LegacyGameMode DebugCalmBots2X2 = new LegacyGameMode {
      Name = "pvp_2v2_local",
      PlayerCanInviteFriends = 0,
      Slots = new[] {2, 2}
    };

    public static List<LegacyGameMode> TempGetAllGameModes() {
      return new List<LegacyGameMode>() {
        PracticeMode,
        PvP1X1,
        PvP2X2,
        Bots2X2,
        DebugBots1x1,
        DebugCalmBots2X2,
        TempContainers2x2,
        DebugCoreGameMode
      };
    }

    public static LegacyGameMode TempGetByName(string name) {
      List<LegacyGameMode> allGameModes = TempGetAllGameModes();
      // Single throws unless exactly one mode has this Name; the comparison is exact and
      // case-sensitive.
      return allGameModes.Single(x => x.Name == name);
    }

    public bool IsDebugNetworkGame() {
      return this == DebugBots1x1 || this == DebugCalmBots2X2;
    }

    public bool IsDebugNetworkGameWithBots() {
      return this == DebugBots1x1;
    }

    public bool IsDebugCoreMode() {
      return this == DebugCoreGameMode;
    }

    public bool IsTestGameMode() {
      return this == TempContainers2x2 || IsDebugCoreMode() || IsDebugNetworkGame();
    }
    
    public bool HasActiveGameplayBots() {
      return this == Bots2X2;
    }

    public GameSessionData.Mode GetGameModeEnum() {
      int modeId;
      // Example: Bots2X2 takes this branch and yields (Mode)2, PvP1X1 yields (Mode)1, and
      // PracticeMode falls to the else and yields (Mode)0.
      if(this == PvP2X2 || this == Bots2X2 || this == DebugCalmBots2X2 || this == TempContainers2x2) {
        modeId = 2;
      } else if( this == PvP1X1 || this == DebugBots1x1 ) {
        modeId = 1;
      }
      else {
        modeId = 0;
      }

      return (GameSessionData.Mode)modeId;
    }
  }
}
