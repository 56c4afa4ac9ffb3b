using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.Common;
using Apocalypse.Model;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Builds the enemy waves from their configs: the rows that share an id make one wave, each row
    /// one robot entry.
    /// </summary>
    public class EnemyWaveRepository
    {
        private readonly List<EnemyWave> _waves = new List<EnemyWave>();
        private readonly IRandom _random;

        [Inject]
        public EnemyWaveRepository(EnemyWaveConfigRegistry waveConfig, RobotUnitConfigRegistry robotConfig, IRandom random)
        {
            _random = random;
            foreach (var row in waveConfig.Data)
            {
                var wave = _waves.FirstOrDefault(x => x.Name == row.Id);
                if (wave == null)
                {
                    wave = new EnemyWave
                    {
                        Name = row.Id, MinPlayerPower = row.MinPlayerPower, MaxPlayerPower = row.MaxPlayerPower, Probability = row.WaveProbability
                    };
                    _waves.Add(wave);
                }
                wave.Entries.Add(new EnemyWave.Entry
                {
                    UnitConfig = robotConfig.GetById(row.EnemyId), PowerCost = row.PowerCost, Probability = row.UnitProbability, DelayTime = row.DelayTime
                });
            }
            RepositoryUtils.PrintConfig(waveConfig);
        }

        /// <summary>
        /// Draws by probability one of the waves whose player power range holds the given power;
        /// throws when none does.
        /// </summary>
        public EnemyWave GetForPowerPoints(float power)
        {
            var waves = new RandomList<EnemyWave>(_random);
            foreach (var wave in _waves)
            {
                if (wave.MinPlayerPower <= power && power <= wave.MaxPlayerPower)
                {
                    waves.Add(wave, wave.Probability);
                }
            }
            if (waves.Count == 0)
                throw new InvalidOperationException("No enemy wave for power " + power);
            return waves.GetRandom();
        }
    }
}
