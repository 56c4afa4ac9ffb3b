/*
 * Data for the game mode selection window; GetGameMode maps a button's mode id to an available
 * mode and returns a replacement when an overwrite entry targets it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Apocalypse.GameMenu.UI {
  public class SelectGameModeWindowData {

    public List<LegacyGameMode> AvailableGameModes { get; set; }
    public List<DisabledGameMode> DisabledGameModeReasons { get; set; }
    public List<OverwriteGameMode> OverwriteAvailableGameModes { get; set; }

    public string PlayerName;

    public LegacyGameMode GetGameMode(string gameModeIdOnButton) {
      LegacyGameMode gameMode = this.AvailableGameModes.Find(mode => mode.Name == gameModeIdOnButton);

      // Matching is by reference, and SingleOrDefault throws if two overwrite entries share the
      // same Original.
      OverwriteGameMode overwriteGM = OverwriteAvailableGameModes.SingleOrDefault(x => gameMode == x.Original);
      if(overwriteGM != null) {
        return overwriteGM.ReplaceWith;
      }

      return gameMode;
    }
  }
}
