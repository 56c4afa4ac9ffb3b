/*
 * Chooses which unit views to highlight in practice mode: every unit before the start, and
 * afterwards only the units owned by the player at a fixed position in the session's player list.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Services.Network;
using Apocalypse.View.Entity;

public class PracticeModeController
{

    private readonly Apocalypse.Services.GameSessionData _sessionData;
    private readonly Apocalypse.Services.PlayerUnitManager _playerUnitManager;
    public PracticeModeController(Apocalypse.Services.GameSessionData sessionData, Apocalypse.Services.PlayerUnitManager playerUnitManager) {
        this._sessionData = sessionData;
        this._playerUnitManager = playerUnitManager;
    }

    public BaseUnitView[] GetUnitsToLightBeforeStart(BaseUnitView[] allUnits)
    {
        return allUnits;
    }

    public BaseUnitView[] GetUnitsToLightAfterStart(BaseUnitView[] allUnits)
    {

        // A unit qualifies only when its owner is the third entry (index 2) in PvpPlayers.
        // FindIndex returns -1 for an owner that is not found, so that unit is excluded.
        List<BattlePlayerData> pvpPlayers = _sessionData.PvpPlayers.ToList();

        return allUnits.Where(x =>
        {
            var unit = x.GetUnit();
            var unitPvpPlayer = _playerUnitManager.GetPvpPlayer(unit);
            int playerIndex = pvpPlayers.FindIndex(p => p.PlayerId == unitPvpPlayer);
            return playerIndex == 2;
        }).ToArray();
    }

}
