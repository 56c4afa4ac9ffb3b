/*
 * Holds the building and wall assets set in the editor and uses them in two ways. RegisterCustom
 * binds the obstacle factory, the wall mesh generator, the wall view factory and the wall view
 * pool into a Zenject container. The lookup methods let callers fetch meshes and prefabs by wall
 * type. Each lookup first takes the first entry in Walls whose Type matches, then searches that
 * entry's nested array. An unconfigured type gives null rather than an exception.
 */
using System;
using System.Linq;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Spatial;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Apocalypse.Setup;

namespace Apocalypse.Settings.Prefabs
{
    [CreateAssetMenu(menuName = "Prefabs/BuildingPrefabs", fileName = "BuildingPrefabs")]
    [System.Serializable]
    public class BuildingPrefabs : ScriptableObject, IPrefabs, ICustomSetupLogic
    {
        //building
        public ObstacleObject ObstacleObject;
        
        //walls
        public WallViewBinding[] Walls;

        public void RegisterCustom(DiContainer container)
        {
            //ObstacleObject
            container.BindFactory<ObstacleObject, ObstacleObject.Factory>().FromPrefab(ObstacleObject);
            
            //WallView & WallFactory
            container.Bind<WallMeshGenerator>().AsSingle();
            // Each Wall is turned into a WallViewBase by a WallFactory resolved from the
            // container, not cloned from one fixed prefab.
            container.BindFactory<Wall, WallViewBase, Factory<Wall, WallViewBase>>().FromFactory<WallFactory>();
            container.Bind<WallViewPool>().AsSingle();
        }

        /// <summary>
        /// Returns the health mesh steps for a type and subtype, or null when either is not
        /// configured. Array.Find returns the first match, so later entries with a duplicate Type
        /// are never reached.
        /// </summary>
        public Mesh[] GetMeshStates(WallType type, WallSubtype subtype = WallSubtype.Single)
        {
            var wall = Array.Find(Walls, (w => w.Type == type));
            if (wall == null)
            {
                return null;
            }
            var view = Array.Find(wall.Subtypes, binding => binding.Subtype == subtype);
            return view != null ? view.HealthMeshStates : null;
        }

        public Mesh[] GetConnectStates(WallType type, ConnectionType connType)
        {
            var wall = Array.Find(Walls, (w => w.Type == type));
            if (wall == null)
            {
                return null;
            }
            // Array.Find throws ArgumentNullException on a null array, so a matched entry needs a
            // Connections array, even an empty one.
            var connection = Array.Find(wall.Connections, (conn => conn.Connection == connType));
            return connection != null ? connection.HealthMeshStates : null;
        }

        public WallView GetPrefab(WallType type, WallSubtype subtype = WallSubtype.Single)
        {
            var wall = Array.Find(Walls, (w => w.Type == type));
            if (wall == null)
            {
                return null;
            }
            // Unlike the mesh lookups, an unknown subtype falls back to the first subtype entry. A
            // type whose Subtypes array is empty therefore throws IndexOutOfRangeException here
            // instead of returning null.
            var view = Array.Find(wall.Subtypes, (w => w.Subtype == subtype)) ?? wall.Subtypes[0];
            return view.Prefab;
        }

        [System.Serializable]
        public class WallViewBinding
        {
            public WallType Type;
            public Material MaterialOverride;
            public ConnectionBinding[] Connections;
            public SubtypeViewBinding[] Subtypes;
        }
        
        [System.Serializable]
        public class SubtypeViewBinding
        {
            public WallSubtype Subtype;
            [Tooltip("Health steps from highest to lowest, 0 and 1 are mandatory")]
            public Mesh[] HealthMeshStates;
            public WallView Prefab;
        }
        
        [System.Serializable]
        public class ConnectionBinding
        {
            public ConnectionType Connection;
            [Tooltip("Health steps from highest to lowest, 0 and 1 are mandatory")]
            public Mesh[] HealthMeshStates;
        }
    }
}
