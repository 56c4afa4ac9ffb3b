/*
 * Builds the character-selection window data: the unit configs a player may take, all armor
 * configs, and the squad to show. The squad comes from the ids passed in, or, when none are
 * passed, from the saved default squad setting. When both are null, a fallback built from the
 * pickable units is used.
 */
using System.Linq;
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Settings;
using UnityEngine;

namespace Apocalypse.GameMenu.Service
{
    public class PlayerUnitSelectionLoader
    {
        private readonly ArmorConfigRegistry _armorRegistry;
        private readonly HumanUnitConfigRegistry _humanUnitRegistry;
        private readonly IPlayerSettings _playerSettings;

        public PlayerUnitSelectionLoader(IPlayerSettings playerSettings, HumanUnitConfigRegistry humanUnitRegistry,
            ArmorConfigRegistry armorRegistry)
        {
            _playerSettings = playerSettings;
            _humanUnitRegistry = humanUnitRegistry;
            _armorRegistry = armorRegistry;
        }

        public SelectCharacterWindowData GetPlayerSelectedUnits(string[] units)
        {
            // Only configs with PlayerCanTake are offered as choices.
            var availableUnits = _humanUnitRegistry.Data.Where(x=>x.PlayerCanTake).ToList();
            var armor = _armorRegistry.Data;

            // A null argument falls back to the saved setting, whose default is a null array.
            var playerUnits = units ?? _playerSettings.GetOrDefault(PlayerSettingKey.DefaultUnitsInSquad, default(string[]));
            // An empty saved or passed array is not null, so it yields an empty squad rather than
            // the fallback.
            if (playerUnits != null)
            {
                var longUnits = LoadUnitsData(playerUnits);
                return new SelectCharacterWindowData(longUnits, availableUnits, armor);
            }

            
            var unitsForParty = LoadDefaultUnits(availableUnits);
            return new SelectCharacterWindowData(unitsForParty, availableUnits, armor);
        }

        private System.Collections.Generic.List<HumanUnitConfig> LoadUnitsData(string[] playerUnits)
        {
            var longUnits = new System.Collections.Generic.List<HumanUnitConfig>();
            foreach (string playerUnit in playerUnits)
            {
                // SingleOrDefault throws InvalidOperationException if two configs share the same
                // id.
                HumanUnitConfig unit = _humanUnitRegistry.Data.SingleOrDefault(x => string.Equals(x.Id, playerUnit));
                if (unit == null)
                {
                    Debug.LogWarning("Not found unit from player saved data " + playerUnit);
                    // The break stops at the first unknown id, so later ids are dropped too. For
                    // example, ["a", "x", "b"] with "x" unknown yields just [a].
                    break;
                }

                longUnits.Add(unit);
            }

            return longUnits;
        }

        private System.Collections.Generic.List<HumanUnitConfig> LoadDefaultUnits(System.Collections.Generic.List<HumanUnitConfig> restConfig)
        {
            var unitsForParty = new System.Collections.Generic.List<HumanUnitConfig>();

            // The registry is enumerated directly with the same PlayerCanTake filter, so every
            // pickable unit it yields joins the squad.
            foreach (HumanUnitConfig penguinConfig in _humanUnitRegistry)
            {
                if (!penguinConfig.PlayerCanTake)
                {
                    continue;
                }
                
                unitsForParty.Add(penguinConfig);
            }

            // Runs only when that filter found nothing. It adds up to the first two entries of
            // restConfig, and the count check means a list of 1 adds one unit and an empty list
            // adds none.
            if (unitsForParty.Count == 0)
            {
                for (int i = 0; i < 2; i++) // set default units
                {
                    if (restConfig.Count > i)
                    {
                        unitsForParty.Add(restConfig[i]);
                    }
                }
            }
            
            return unitsForParty;
        }
    }
}
