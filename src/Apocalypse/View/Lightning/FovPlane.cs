/*
 * Feeds a field-of-view shader with observer positions and sight radii through global shader
 * properties, and keeps a flat mesh sized to the game viewport. When the object has a MeshFilter
 * and a Renderer, injection subscribes to viewport changes, which rebuild the mesh and recentre
 * the plane. Each frame OnUpdate packs the player's observers from FovObserverCollection, unless
 * ObserveScene has switched to a fixed list of units and powerups. Each entry is packed as (x, y,
 * radius, index) into MaxUnitLength slots, and unused slots get radius -1. ActivateDebugMode
 * publishes one huge circle without needing an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Lightning
{
	public class FovPlane : ProfiledMonoBehaviour
	{
        private class ObserveData
        {
            public WorldPosition Position;
            public float Radius;
        }

        /// <summary>
        /// Size of the array uploaded to _UnitsArr; observers beyond this count get no slot.
        /// </summary>
        private const int MaxUnitLength = 20;
        private const string UnitPositionsProperty = "_UnitsArr";
        private const string UnitsLengthProperty = "_UnitsLength";
        private const string WorldSizeProperty = "_WorldSize";

        private Mesh _mesh;
        private MeshFilter _meshFilter;

        private IDisposable _viewportChangeStream;

        private WorldRect _viewport;
        private Vector4[] _unitPositions;
        private FovObserverCollection _observerCollection;

        /// <summary>
        /// While true, OnUpdate leaves the shader values set by ObserveScene untouched.
        /// </summary>
        private bool _isObserveSceneMode;
        
        [Inject]
		public void Inject(FovObserverCollection observerCollection, GameViewport viewport)
        {
            _observerCollection = observerCollection;

            var meshFilter = GetComponent<MeshFilter>();
            var renderer = GetComponent<Renderer>();
            // Without both components the plane stays passive: it gets no viewport subscription,
            // no position array and no per-frame update.
            if (meshFilter == null || renderer == null)
            {
                return;
            }

            _meshFilter = meshFilter;
            _viewportChangeStream = viewport.WorldRect
                .ProfiledSubscribe(UpdateViewport, "FovPlane.WorldRect");

            // The renderer is hidden here; the global shader values set by this component do not
            // depend on it being visible.
            renderer.enabled = false;

            _unitPositions = new Vector4[MaxUnitLength];

            Update = OnUpdate;
        }

        private void UpdateViewport(WorldRect viewport)
        {
            _viewport = viewport;
            CreateMesh();
        }

        private void CreateMesh()
        {
            var meshWidth = _viewport.SizeX;
            var meshHeight = _viewport.SizeY;
            // The subdivision count follows the shorter side, so a 30x20 viewport gives 20.
            var solution = (int)Math.Min(meshWidth, meshHeight);

            Debug.LogFormat("FovPlane > create mesh {0}x{1} with {2} subdivs", meshWidth, meshHeight, solution);

            _mesh = _mesh ?? new Mesh();
            _mesh.Clear();
            // Releases the previous mesh before a new one is generated for the new size.
            Destroy(_mesh);

            _mesh = MeshGenerator.TileWithSubdivs(0, solution, meshHeight, meshWidth).ToMesh();
            _mesh.RecalculateNormals();
            // Shifts the plane by half the difference of the sides along the longer axis: for
            // 30x20 it moves to x = 5, z = 0.
            transform.position = new Vector3(meshWidth > meshHeight ? (meshWidth - meshHeight)/2f : 0, 0,
                meshHeight > meshWidth ? (meshHeight - meshWidth) / 2f : 0);
            _meshFilter.sharedMesh = _mesh;
        }
        
        public void ObserveScene(bool isObserveScene, IEnumerable<Unit> units, IEnumerable<PowerupPlace> powerups, float powerupLightRadius)
        {
            _isObserveSceneMode = isObserveScene;

            if (_isObserveSceneMode)
            {

                var observeData = units
                    .Select(x => new ObserveData { Position = x.Position.Value, Radius = x.VisibleRange.Value })
                    .Concat(powerups.Select(x => new ObserveData {Position = x.Position.Value, Radius = powerupLightRadius}))
                    .ToArray();

                // Slots past the data get radius -1 and keep their index in w.
                for (int i = 0; i < _unitPositions.Length; i++)
                {
                    // move overflowed units to 0,0
                    if (i >= observeData.Length)
                    {
                        _unitPositions[i] = new Vector4(0, 0, -1, i);
                        continue;
                    }

                    var unit = observeData[i];
                    var pos = unit.Position;
                    var r = unit.Radius;
                    _unitPositions[i] = new Vector4(pos.X, pos.Y, r, i);
                }

                Shader.SetGlobalInt(UnitsLengthProperty, observeData.Length);
                Shader.SetGlobalVectorArray(UnitPositionsProperty, _unitPositions);
                // Packs the viewport size and its lower corner relative to the plane: a 30x20
                // viewport with the plane at x = 5, z = 0 gives (30, 20, -10, -10).
                Shader.SetGlobalVector(WorldSizeProperty,
                    new Vector4(_viewport.SizeX, _viewport.SizeY, transform.position.x - _viewport.SizeX/2f,
                        transform.position.z - _viewport.SizeY/2f));
            }
        }

        public static void ActivateDebugMode(WorldRect chunkRect)
        {
            Vector4[] unitPositions = new Vector4[MaxUnitLength];

            for (int i = 0; i < unitPositions.Length; i++)
            {
                // move overflowed units to 0,0
                unitPositions[i] = new Vector4(0, 0, -1, i);                        
            }
               
            // The single live slot sits at the origin with radius 9999, so its circle covers any
            // ordinary chunk.
            unitPositions[0] = new Vector4(0, 0, 9999, 0);

            Shader.SetGlobalInt(UnitsLengthProperty, 1);
            Shader.SetGlobalVectorArray(UnitPositionsProperty, unitPositions);
            // Unlike the instance path, the offset here is plus half the chunk size and is not
            // derived from a transform.
            Shader.SetGlobalVector(WorldSizeProperty, new Vector4(chunkRect.SizeX, chunkRect.SizeY, chunkRect.SizeX / 2f, chunkRect.SizeY / 2f));
        }

        private void OnUpdate()
        {
            if (_isObserveSceneMode)
                return;

            // Observers are read fresh each frame, so the upload follows their current positions
            // and radii.
            var activeUnits = _observerCollection.GetObserversForPlayer();
            
            for (int i = 0; i < _unitPositions.Length; i++)
            {
                // move overflowed units to 0,0
                if (i >= activeUnits.Count)
                {
                    _unitPositions[i] = new Vector4(0, 0, -1, i);                    
                    continue;
                }

                var unit = activeUnits[i];
                var pos = activeUnits[i].Entity.Position.Value;
                var r = unit.Radius;
                _unitPositions[i] = new Vector4(pos.X, pos.Y, r, i);
            }

            Shader.SetGlobalInt(UnitsLengthProperty, activeUnits.Count);
            Shader.SetGlobalVectorArray(UnitPositionsProperty, _unitPositions);
            Shader.SetGlobalVector(WorldSizeProperty,
                new Vector4(_viewport.SizeX, _viewport.SizeY, transform.position.x - _viewport.SizeX / 2f,
                    transform.position.z - _viewport.SizeY / 2f));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Disposing stops viewport changes from rebuilding the mesh after destruction.
            if (_viewportChangeStream != null)
            {
                _viewportChangeStream.Dispose();
                _viewportChangeStream = null;
            }

            if (_mesh != null)
                _mesh.Clear();

            _mesh = null;
        }
	}
}
