/*
 * Hands the selected units, all units and all armor configs to the character selection window; the
 * readonly fields keep the given list references, so the lists themselves can still change.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.GameMenu.UI.Notifications {
  public class SelectCharacterWindowData {
    public readonly List<ArmorConfig> AllArmor;
    public readonly List<HumanUnitConfig> AllUnits;
    public readonly List<HumanUnitConfig> SelectedUnits;

    public SelectCharacterWindowData(List<HumanUnitConfig> selectedUnits, List<HumanUnitConfig> allUnits, List<ArmorConfig> allArmor) {
      AllArmor = allArmor;
      AllUnits = allUnits;
      SelectedUnits = selectedUnits;
    }
  }
}
