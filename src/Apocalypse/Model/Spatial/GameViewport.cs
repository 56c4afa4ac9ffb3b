/*
 * Holds the world rectangle as a reactive property so other code can subscribe before its value is
 * known. Initialize, which Zenject calls for IInitializable bindings, copies the rectangle from
 * the level generator context and logs it.
 */
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.Model.Spatial
{
    public class GameViewport : IInitializable
    {
        private readonly LevelGeneratorContext _levelGeneratorContext;
        public readonly ReactiveProperty<WorldRect> WorldRect;

        [Inject]
        public GameViewport(LevelGeneratorContext levelGeneratorContext)
        {
            _levelGeneratorContext = levelGeneratorContext;
            WorldRect = new ReactiveProperty<WorldRect>();
        }

        public void Initialize()
        {
            // Code that reads WorldRect.Value before Initialize gets the default WorldRect.
            WorldRect.Value = _levelGeneratorContext.WorldRect;
            Debug.LogFormat("GameViewport > WorldRect = {0}", WorldRect);
        }
    }
}
