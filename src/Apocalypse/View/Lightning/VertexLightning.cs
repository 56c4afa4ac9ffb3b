/*
 * Holds a grid of VertexColor samples, four per world unit across the game viewport, and bakes it
 * into colours that meshes and moving objects read. Initialize sizes the grid from the viewport.
 * Each CreateLightSnapshot shares the grid array and WorldToIndex with a new snapshot and, at
 * runtime, schedules a single bake on the next frame however many snapshots arrive. Bake finalizes
 * every sample against its four neighbours, blacks out the border, bakes each snapshot, marks the
 * service ready and signals rebake subscribers; GetColorAtPoint and ApplyColorToMesh then read
 * FinalColor.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Utils;
using Apocalypse.Setup.Settings;
using Apocalypse.Services;
using UniRx;

using UnityEngine;
using Zenject;
using Unit = UniRx.Unit;

namespace Apocalypse.View.Lightning
{
    public class VertexLightning : IVertexLightning, IInitializable
    {
        private readonly ShaderSettings _shaderSettings;
        private readonly GameViewport _gameViewport;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly WorldManager _worldManager;

        /// <summary>
        /// Row-major with _size.X samples per row; entries stay null until filled, and a null entry
        /// reads as a default white sample.
        /// </summary>
        private VertexColor[] _globalLightning;

        private WorldRect _worldRect;
        private IntVector2 _size;

        private readonly List<VertexLightningSnapshot> _snapshots = new List<VertexLightningSnapshot>();
        private IDisposable _rebakeStream;
        private Subject<Unit> _onRebake;

        public VertexLightning(ShaderSettings shaderSettings, GameViewport gameViewport)
        {
            _shaderSettings = shaderSettings;
            _gameViewport = gameViewport;
            IsReady = false;
        }

        public bool IsReady { get; private set; }

        public void Initialize()
        {
            Resize(_gameViewport.WorldRect.Value);
        }

        public void Resize(WorldRect rect)
        {
            _worldRect = rect;
            // Four samples per unit plus one for the far edge: a 10 x 5 rect gives 41 x 21 = 861
            // samples.
            _size = new IntVector2(Mathf.CeilToInt(rect.SizeX*4) + 1, Mathf.CeilToInt(rect.SizeY*4) + 1);

            _globalLightning = new VertexColor[_size.X*_size.Y];
            // Snapshots hold the old array, so they are disposed and dropped when the grid is
            // replaced.
            _snapshots.ForEach(snapshot =>
            {
                snapshot.Dispose();
            });
            _snapshots.Clear();
        }

        public Color OutsideTint => _shaderSettings.OutsideTint;

        public VertexLightningSnapshot CreateLightSnapshot(Mesh mesh, WorldRect worldRect)
        {
            var snapshot = new VertexLightningSnapshot(mesh, worldRect, _globalLightning, _shaderSettings,
                WorldToIndex);
            _snapshots.Add(snapshot);

            if (Application.isPlaying)
            {
                ScheduleRebake();
            }

            return snapshot;
        }

        private void ScheduleRebake()
        {
            // A bake that is already pending absorbs further requests.
            if (_rebakeStream != null)
                return;

            _rebakeStream = Observable.TimerFrame(1)
                .ProfiledSubscribe(RebakeLater, "VertexLighting.ScheduleRebake");
        }

        private void RebakeLater(long time)
        {
            // Clearing the pending handle lets later requests schedule a new bake.
            _rebakeStream.Dispose();
            _rebakeStream = null;

            Bake();
        }

        private int WorldToIndex(WorldPosition point)
        {
            if (!_worldRect.ContainsPoint(point))
                return -1;

            // Offset from the rect's minimum and scaled to grid steps: (2.3, 1.1) from a minimum
            // of (0, 0) becomes (9.2, 4.4) before conversion to cells.
            point = (point - _worldRect.Min)*4;
            var xy = point.ToIntVector2();

            return OffsetToIndex(xy);
        }

        private int VertexToIndex(Vector3 point)
        {
            return WorldToIndex(WorldPosition.FromVector3(point));
        }

        private int OffsetToIndex(IntVector2 point)
        {
            if (point.X < 0 || point.X >= _size.X || point.Y < 0 || point.Y >= _size.Y)
                return -1;

            // Row-major: in a 41-wide grid, cell (9, 4) is 4 * 41 + 9 = 173.
            return point.Y*_size.X + point.X;
        }

        private VertexColor[] GetNeighbours(int colorIdx)
        {
            // Previous and next index, then one row back and one row forward; indices outside the
            // array give null.
            var neighbours = new VertexColor[4];
            neighbours[0] = GetColorForIndex(colorIdx - 1);
            neighbours[1] = GetColorForIndex(colorIdx + 1);
            neighbours[2] = GetColorForIndex(colorIdx - _size.X);
            neighbours[3] = GetColorForIndex(colorIdx + _size.X);
            
            return neighbours;
        }

        internal VertexColor GetColorForIndex(int vertexIdx)
        {
            if (vertexIdx < 0 || vertexIdx >= _globalLightning.Length)
                return null;

            return _globalLightning[vertexIdx];
        }

        public void Bake()
        {
            for (int i = 0; i < _globalLightning.Length; i++)
            {
                // Finalize reads only the neighbours' light and ambient and writes only
                // FinalColor, so finalizing in place leaves the inputs of later samples unchanged.
                var color = _globalLightning[i] ?? new VertexColor();
                var neiVertexes = GetNeighbours(i);
                color.Finalize(neiVertexes);
                _globalLightning[i] = color;
                
                // The first and last rows and columns are forced to black after finalizing.
                if (i < _size.X || i > _globalLightning.Length - _size.X || i%_size.X == 0 || (i+1)%_size.X == 0)
                {
                    color.BlackOut();
                }
            }

            foreach (var vertexLightingSnapshot in _snapshots)
            {
                vertexLightingSnapshot.Bake();
            }

            // Readiness is set before the signal, so receivers see IsReady as true when they
            // react.
            IsReady = true;
            if (_onRebake != null)
                _onRebake.OnNext(Unit.Default);
        }
        
        public void MixAmbient(WorldRect rect)
        {
            foreach (var point in rect.EnumeratePoints())
            {
                var idx = WorldToIndex(point);
                if (idx == -1)
                    continue;

                var color = GetNeighbours(idx);

                var vertexColor = _globalLightning[idx] ?? new VertexColor();
                vertexColor.MixAmbient(color);
            }
        }

        public Color GetColorAtPoint(Vector3 position)
        {
            var idx = VertexToIndex(position);
            // Points outside the grid read a default sample, which is white with alpha 1.
            return (GetColorForIndex(idx) ?? new VertexColor()).FinalColor;
        }

        /// <summary>
        /// Apply light to provided mesh
        /// </summary>
        /// <param name="mesh">mesh to apply</param>
        /// <param name="localToWorld">function converting local space to world. All light calcuations are in world space</param>
        public void ApplyColorToMesh(Mesh mesh, Func<Vector3, Vector3> localToWorld)
        {
            // Existing colours are reused only when there is one per vertex; otherwise a fresh
            // array is filled.
            var colors = (mesh.colors.Length == mesh.vertexCount)
                ? mesh.colors
                : new Color[mesh.vertexCount];

            var vertices = mesh.vertices;
            var normals = mesh.normals;

            for (var i = 0; i < mesh.vertexCount; i++)
            {
                var point = localToWorld(vertices[i]);
                // Transforming the vertex plus its normal and subtracting the transformed vertex
                // carries the normal into world space through the same function.
                var normal = (localToWorld(vertices[i] + normals[i]) - point).normalized;
                
                var color = GetAvgColorForVertex(point, normal);
                color.a = 1;
                colors[i] = color;
            }

            mesh.colors = colors;
        }
        
        private Color GetAvgColorForVertex(Vector3 point, Vector3 normal)
        {
            var c1 = GetColorAtPoint(point);
            // Averages the sample at the vertex with one 0.25 units out along the normal, so black
            // and white give mid grey.
            var c2 = GetColorAtPoint(point + normal*0.25f);
            return Color.Lerp(c1, c2, 0.5f);
        }

        public IObservable<Unit> OnRebakeAsObservable()
        {
            // The subject is created on first request, and Bake signals only when one exists.
            return (_onRebake ?? (_onRebake = new Subject<Unit>())).AsObservable();
        }
        
        
        public static void ApplyColorToMesh(Mesh mesh, Func<Color, Color> colorFunc)
        {
            // Maps each existing vertex colour through colorFunc; meshes without colours are left
            // unchanged.
            var colors = mesh.colors;

            if (mesh.colors != null && mesh.colors.Length > 0)
            {
                for (var i = 0; i < mesh.vertexCount; i++)
                {
                    colors[i] = colorFunc(colors[i]);
                }

                mesh.colors = colors;
            }
        }
    }
}
