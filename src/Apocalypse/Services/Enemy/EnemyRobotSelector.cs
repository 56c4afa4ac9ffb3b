/*
 * Builds the list of robots for one enemy wave within a power budget. Entries whose cost fits the
 * budget are drawn at random, weighted by probability. Each draw creates a robot and lowers the
 * remaining power, and entries that can no longer be afforded are dropped until none remain. If no
 * entry fit at all, the cheapest one is used regardless of budget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Common;
using Apocalypse.Services.LevelInit;
using Apocalypse.Utils;
using UnityEngine;
using ILogger = Apocalypse.Utils.ILogger;
using Random = UnityEngine.Random;

namespace Apocalypse.Services.Enemy
{
    public class EnemyRobotSelector
    {
        private readonly RobotUnitRepository _robotUnitRepository;
        private readonly IRandom _random;
        private readonly ILogger _logger;

        public EnemyRobotSelector(RobotUnitRepository robotUnitRepository, IRandom random, ILogger logger)
        {
            _robotUnitRepository = robotUnitRepository;
            _random = random;
            _logger = logger;
        }

        public List<RobotUnit> MakeEnemyList(EnemyWave wave, float wavePower)
        {
            var enemyDeck = new List<RobotUnit>();
            _logger.Debug("Preparing wave: " + wave.Name);
            float freePower = wavePower;
            var random = new RandomList<EnemyWave.Entry>(_random);

            for (int ent = 0; ent < wave.Entries.Count; ent++) {
                var entry = wave.Entries[ent];
                // A cost equal to the remaining power still qualifies.
                if (entry.PowerCost <= freePower) {
                    random.Add(entry, entry.Probability);
                }
            }

            while (random.Count > 0) {
                var entry = random.GetRandom();
                var robot = _robotUnitRepository.CreateRobot(entry.UnitConfig);
                robot.AppearDelayTime = entry.DelayTime;
                enemyDeck.Add(robot);
                freePower -= entry.PowerCost;

                // Only entries costing strictly more than what is left are removed. For example,
                // with a budget of 10 and entries costing 4 and 7, drawing the 7 leaves 3, which
                // removes both entries and ends the loop.
                var removal = random.Where(x => x.PowerCost > freePower).ToArray();
                for (int i = 0; i < removal.Length; i++) {
                    random.Remove(removal[i]);
                }
            }

            if (enemyDeck.Count == 0) {
                Debug.Log("Player power is lower than cost of any enemy in wave. Getting the weakest enemy.");
                // First throws if the wave has no entries, and unlike drawn robots, this one gets
                // no AppearDelayTime.
                var cheaperEnemy = wave.Entries.OrderBy(x => x.PowerCost).First();
                var robot = _robotUnitRepository.CreateRobot(cheaperEnemy.UnitConfig);
                enemyDeck.Add(robot);
            }

            return enemyDeck;
        }

    }
}
