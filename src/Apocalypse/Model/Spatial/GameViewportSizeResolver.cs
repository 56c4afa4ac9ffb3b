/*
 * Works out the size of the playable area. GetViewSize returns the fixed view size from game
 * settings in debug core mode. Otherwise it picks a PvP map size based on the total player count
 * across all alliances. GetWorldRect centres a rectangle of that size on the origin, lets optional
 * debug settings replace it, and snaps the result to tiles.
 */
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Setup.Settings;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.Model.Spatial
{
    public class GameViewportSizeResolver : IGameViewportSizeResolver
    {
        private readonly DebugSettings _debugSettings;
        private readonly GameSettings _gameSettings;
        private readonly GameSessionData _gameSessionData;

        public GameViewportSizeResolver(GameSettings gameSettings,
            GameSessionData gameSessionData,
            [InjectOptional] DebugSettings debugSettings)
        {
            _gameSettings = gameSettings;
            _gameSessionData = gameSessionData;
            _debugSettings = debugSettings;
        }

        public IntVector2 GetViewSize()
        {
            if (DebugData.IsDebugCoreMode) return new IntVector2(_gameSettings.ViewWidth, _gameSettings.ViewHeight);
            // The player count is the sum of the player array lengths of all alliances.
            var playerCount =
                _gameSessionData.PvpPlayerAliances.Aliances.Sum(alience => alience.Players.Length);
            var mapSize = System.Array.Find(_gameSettings.PvpMapSizes, size => size.PlayerCount == playerCount);
            // An entry whose PlayerCount matches exactly always wins.
            if (mapSize != null) return new IntVector2(mapSize.Width, mapSize.Height);
            var mapSizes = _gameSettings.PvpMapSizes.ToList();
            // Sorting by descending player count makes the Find below pick the largest size meant
            // for fewer players than are present. With sizes for 2, 4 and 8 players, 5 players get
            // the 4-player size. With 1 player nothing matches, so the last entry, the 2-player
            // size, is used.
            mapSizes.Sort((a, b) => -a.PlayerCount.CompareTo(b.PlayerCount));
            mapSize = mapSizes.Find(size => size.PlayerCount < playerCount);
            if (mapSize == null && mapSizes.Count > 0) mapSize = mapSizes[mapSizes.Count - 1];

            // The view size from settings applies here only when PvpMapSizes is empty.
            return mapSize != null
                ? new IntVector2(mapSize.Width, mapSize.Height)
                : new IntVector2(_gameSettings.ViewWidth, _gameSettings.ViewHeight);
        }

        public WorldRect GetWorldRect()
        {
            var viewSize = GetViewSize();
            var viewWidth = viewSize.X;
            var viewHeight = viewSize.Y;
            var center = IntVector2.Zero;
            // The half extents are negative and use integer division, so a width of 20 gives -10,
            // and the rectangle spans -10 to 10 on that axis.
            var halfSize = new WorldPosition(-viewWidth / 2, -viewHeight / 2);
            var worldRect = new WorldRect(center.X + halfSize.X, center.X - halfSize.X,
                center.Y + halfSize.Y, center.Y - halfSize.Y);
            // DebugSettings is injected as optional, so a null value simply means no override.
            if (_debugSettings != null && _debugSettings.OverrideActiveArea())
            {
                worldRect = _debugSettings.ActiveAreaRect();
                Debug.LogWarning("GameViewport > overriding active area to " + worldRect);
            }

            return worldRect.ClampToTiles(1f);
        }
    }
}
