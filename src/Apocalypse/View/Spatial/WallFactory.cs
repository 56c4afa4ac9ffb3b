/*
 * Creates wall views for Wall models. It finds the prefab for the wall's type and subtype in
 * BuildingPrefabs. It then instantiates the prefab through the Zenject container, so the new
 * component receives injection such as WallView.Construct. If no prefab exists it returns null and
 * logs only in the editor.
 */
using Apocalypse.Model.Spatial;
using Apocalypse.Settings.Prefabs;
using Apocalypse.Utils;
using Apocalypse.View.Spatial;
using Zenject;
using UnityEngine;
using Apocalypse.Data.Spatial;

namespace Apocalypse.View.Spatial
{
    public class WallFactory : IFactory<Wall, WallViewBase>
    {
        private readonly DiContainer _container;
        private readonly BuildingPrefabs _settings;
        private readonly Apocalypse.Utils.ILogger _logger;

        [Inject]
        public WallFactory(DiContainer container, BuildingPrefabs settings, Apocalypse.Utils.ILogger logger)
        {
            _container = container;
            _settings = settings;
            _logger = logger;
        }

        public WallViewBase Create(Wall wallDef)
        {
            var prefabView = _settings.GetPrefab(wallDef.Data.Type, wallDef.Data.SubType);
            if (prefabView == null)
            {
                if (Application.isEditor)
                {
                    _logger.Error("WallFactory > prefab not found for wall: " + wallDef);
                }
                return null;
            }

            // The component asked for depends only on Type. Door and Window get their own view
            // classes, and every other type falls back to WallView.
            switch (wallDef.Data.Type)
            {
                case WallType.Door:
                    // Copies the prefab, injects into it, and returns the requested component of
                    // the copy.
                    return _container.InstantiatePrefabForComponent<DoorView>(prefabView.gameObject);
                case WallType.Window:
                    return _container.InstantiatePrefabForComponent<WindowView>(prefabView.gameObject);
                default:
                    return _container.InstantiatePrefabForComponent<WallView>(prefabView.gameObject);
            }
        }
    }
}
