/*
 * Sets up the level when Zenject initializes it. It publishes the context's world rectangle as the
 * active area, builds the grid for that area and loads it into the world's level. It then strips
 * geometry around each human unit and flushes profile data.
 */
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.Metrics;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services
{
    public class WorldManager : IInitializable
    {
        private readonly World _world;
        private readonly WorldBuilder _worldBuilder;
        private readonly IProfileDataReporter _profileDataReporter;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        /// <summary>
        /// Reactive, so subscribers see the area as soon as it is set, which happens before the
        /// world is generated.
        /// </summary>
        public readonly ReactiveProperty<WorldRect> ActiveArea = new ReactiveProperty<WorldRect>();

        [Inject]
        public WorldManager(World model,
                            WorldBuilder worldBuilder,
                            IProfileDataReporter profileDataReporter,
                            LevelGeneratorContext levelGeneratorContext)
        {
            _world = model;
            _worldBuilder = worldBuilder;
            _profileDataReporter = profileDataReporter;
            _levelGeneratorContext = levelGeneratorContext;

        }

        public void Initialize()
        {
            InitLevel();
        }

        private void InitLevel()
        {
            ActiveArea.Value = _levelGeneratorContext.WorldRect;
            Debug.Log("WorldManager > Active Area: " + ActiveArea.Value);
            var grid = _worldBuilder.GenerateWorld(ActiveArea.Value);

            _world.Level.Init(grid);
            // Must follow Level.Init, because it removes geometry from the level just loaded,
            // clearing each human unit's surroundings within its radius.
            ClearUnitSpots();

            _profileDataReporter.FlushData(null);
        }

        private void ClearUnitSpots()
        {
            var humanUnits = _world.HumanUnits;

            for (var unitIndex = 0; unitIndex < humanUnits.Count; unitIndex++)
            {
                var humanUnit = humanUnits[unitIndex];
                _world.Level.RemoveGeometryNear(humanUnit.Position.Value, humanUnit.Radius);
            }
        }
    }
}
