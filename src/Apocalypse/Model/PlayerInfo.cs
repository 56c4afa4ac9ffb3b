/*
 * Estimates player strength from the player's units, unless settings force a fixed value.
 */
using System.Linq;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.NetClient.Models.Settings;
using UniRx;
using Zenject;

namespace Apocalypse.Model
{
    public class PlayerInfo
    {
        private readonly World _world;
        private readonly GameSettings _gameSettings;

        public PlayerInfo(World world, GameSettings gameSettings)
        {
            _world = world;
            _gameSettings = gameSettings;
        }

        public int Power
        {
            get
            {
                var playerUnits = _world.GetPlayerUnits();
                if (_gameSettings.OverridePlayerStrength > 0)
                    return (int)_gameSettings.OverridePlayerStrength;
                var rowPower = playerUnits.Sum(x => Fixed4X4.ToInt(x.MaxHitPoints));
                // Summed max HP is scaled by 0.8 + 0.1 per unit, then by the modifier: two 100 HP
                // units give 200 × 1.0 = 200, one gives 90, and none gives 0.
                var correctedPower = (int)(rowPower * (.8f + .1f * playerUnits.Count));
                return (int)(correctedPower * _gameSettings.PlayerStrengthModifier);
            }
        }
    }
}
