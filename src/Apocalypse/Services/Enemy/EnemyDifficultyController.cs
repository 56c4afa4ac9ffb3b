/*
 * Splits the player's power into random enemy wave strengths. GetWavePowers picks a wave count and
 * gives each wave the guaranteed minimum share from settings. It spreads the remaining share in
 * proportion to random weights, then scales every share by the player's rounded power.
 */
using System.Linq;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Common;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.Enemy
{
    public class EnemyDifficultyController
    {
        private readonly EnemyRobotSpawnSettings _enemyRobotSpawnSettings;
        private readonly IRandom _random;
        private readonly PlayerInfo _playerInfo;

        [Inject]
        public EnemyDifficultyController(PlayerInfo player, EnemyRobotSpawnSettings enemyRobotSpawnSettings, IRandom random)
        {
            _playerInfo = player;
            _enemyRobotSpawnSettings = enemyRobotSpawnSettings;
            _random = random;
        }

        private int GetWaveCount()
        {
            return 1 + _random.Range(0, _enemyRobotSpawnSettings.MaxWavesCount);
        }

        private int GetEnemyStrength()
        {
            return Mathf.RoundToInt(_playerInfo.Power);
        }

        public float[] GetWavePowers()
        {
            int waveCount = GetWaveCount();
            float minWavePower = _enemyRobotSpawnSettings.WaveMinStrengthPart;
            float totalMinPower = waveCount * minWavePower;
            // This is the share left after every wave takes its minimum, and it turns negative if
            // waveCount times WaveMinStrengthPart exceeds 1.
            float powerToSpread = 1f - totalMinPower;
            var waveRandomValues = new float[waveCount];

            for (int i = 0; i < waveCount; i++) {
                waveRandomValues[i] = _random.Range(0f, 1f);
            }

            float waveRandomSum = waveRandomValues.Sum();
            var waveStrengths = waveRandomValues.Select(x => x / waveRandomSum);

            // Shares sum to 1. For example, 2 waves with a minimum of 0.2 and weights 0.3 and 0.1
            // normalize to 0.75 and 0.25. With 0.6 to spread, the shares become 0.65 and 0.35, and
            // a power of 100 gives 65 and 35.
            var wavePowers = waveStrengths.Select(x => x * powerToSpread + minWavePower);
            int totalEnemyPower = GetEnemyStrength();

            float[] result = wavePowers
                .Select(x => x * totalEnemyPower)
                .ToArray();

            return result;
        }
    }
}
