/*
 * Keeps a lighting pass over a shared array of VertexColor entries, indexed by world position
 * through the injected _worldToIndex delegate. Shape overloads sample the shape every 0.25 units
 * and change each sampled entry, and point overloads change a single entry. Out-of-range indices
 * are ignored, and an empty slot gets a new VertexColor. Bake then maps each mesh vertex back to
 * its array entry and writes the resulting colors into the mesh, so all Add calls for a frame must
 * come before Bake, and Bake must come before Dispose.
 */
using Apocalypse.Data;
using Apocalypse.Model;
using Apocalypse.Setup.Settings;
using System;
using UnityEngine;

namespace Apocalypse.View.Lightning
{
    public class VertexLightningSnapshot : IDisposable
    {
        private Mesh _mesh;
        /// <summary>
        /// Lower corner of the rect in world space, added to every local mesh vertex in Bake; for
        /// example vertex (1,0,2) with corner (10,0,20) is looked up at (11,0,22).
        /// </summary>
        private readonly Vector3 _vertexOffset;
        /// <summary>
        /// Shared lighting state, not copied here, so edits show through to the caller's array. A
        /// null entry means no call has touched that point yet.
        /// </summary>
        private readonly VertexColor[] _globalLightning;
        private readonly ShaderSettings _shaderSettings;
        private readonly Func<WorldPosition, int> _worldToIndex;

        internal VertexLightningSnapshot(Mesh mesh, WorldRect worldRect, VertexColor[] globalLightning,
            ShaderSettings shaderSettings, Func<WorldPosition, int> worldToIndex)
        {
            _mesh = mesh;
            _vertexOffset = worldRect.Min.ToVector3();
            _globalLightning = globalLightning;
            _shaderSettings = shaderSettings;
            _worldToIndex = worldToIndex;
        }

        public void AddShadow(IShape shape, float shadowPower)
        {
            SetVertecies(shape, (vertex) => vertex.AddShadow(shadowPower));
        }

        public void AddShadow(WorldPosition point, float shadowPower)
        {
            SetVertex(point, (vertex) => vertex.AddShadow(shadowPower));
        }

        public void AddColor(IShape shape, Color color)
        {
            SetVertecies(shape, (vertex) => vertex.AddColor(color));
        }

        public void AddColor(WorldPosition point, Color color)
        {
            SetVertex(point, (vertex) => vertex.AddColor(color));
        }

        /// <summary>
        /// Unlike the other shape overloads, the strength varies by point: LerpPointPower scales
        /// lightPower per sampled point before it is added.
        /// </summary>
        public void AddLight(IShape shape, Color color, float lightPower)
        {
            foreach (var point in shape.EnumeratePoints(0.25f))
            {
                var finalPower = shape.LerpPointPower(point, lightPower);
                SetVertex(point, (vertex) => vertex.AddLight(color, finalPower));
            }
        }

        public void AddAmbient(IShape shape, Color color)
        {
            SetVertecies(shape, (vertex) => vertex.SetAmbient(color));
        }

        public void AddAmbient(WorldPosition point, Color color)
        {
            SetVertex(point, (vertex) => vertex.SetAmbient(color));
        }

        /// <summary>
        /// Samples the shape on a 0.25-unit grid and applies the same action at each point;
        /// SetVertex drops any sample that falls outside the array.
        /// </summary>
        private void SetVertecies(IShape shape, Action<VertexColor> action)
        {
            var points = shape.EnumeratePoints(0.25f);
            foreach (var point in points)
                SetVertex(point, action);
        }

        /// <summary>
        /// Creates a VertexColor on first touch and lets the action mutate it. The write-back
        /// stores newly created entries, and rewrites existing ones with the same reference.
        /// </summary>
        private void SetVertex(WorldPosition point, Action<VertexColor> action)
        {
            var vertexIdx = _worldToIndex(point);
            if (vertexIdx < 0 || vertexIdx >= _globalLightning.Length)
                return;

            var vertexColor = GetColorAt(vertexIdx) ?? new VertexColor();
            action(vertexColor);
            _globalLightning[vertexIdx] = vertexColor;
        }

		private VertexColor GetColorAt(int vertexIdx)
		{
			if (vertexIdx < 0 || vertexIdx >= _globalLightning.Length)
				return null;
			return _globalLightning[vertexIdx];
		}

		/// <summary>
		/// Rebuilds the whole mesh color array from the shared lighting. A vertex whose index is
		/// out of range keeps default(Color) with all channels zero, while an in-range but
		/// untouched entry gets VertexColor.Default.
		/// </summary>
		internal void Bake()
        {
            var bakedColors = new Color[_mesh.vertexCount];
            var meshVertices = _mesh.vertices;

			for (int i = 0; i < _mesh.vertexCount; i++)
            {
                var vertexPosition = meshVertices[i] + _vertexOffset;

                var vertexIdx = _worldToIndex(WorldPosition.FromVector3(vertexPosition));
                if (vertexIdx < 0 || vertexIdx >= _globalLightning.Length)
                    continue;

                var vertexColor = _globalLightning[vertexIdx];
                bakedColors[i] = vertexColor == null
                    ? VertexColor.Default
                    : vertexColor.FinalColor;

            }

            _mesh.colors = bakedColors;
        }

        /// <summary>
        /// Only drops the mesh reference; Bake reads _mesh, so it cannot run after this.
        /// </summary>
        public void Dispose()
        {
            _mesh = null;
        }

        /// <summary>
        /// Tints a room's interior by shrinking its rect with ExpandFromCenter(-0.5, -0.5) and
        /// setting ambient only at sampled points that isHousePoint accepts.
        /// </summary>
        public void AddRoomAmbient(WorldRect roomRect, int roomIndex, Func<WorldPosition, bool> isHousePoint)
        {
            var innerRoomArea = roomRect.ExpandFromCenter(
                -0.5f, 
                -0.5f);
            // Tints cycle by room index; with 5 tints, room 7 uses RoomTints[2].
            var ambientColor = _shaderSettings.RoomTints[roomIndex % _shaderSettings.RoomTints.Length];

            foreach (var point in innerRoomArea.EnumeratePoints(0.25f))
            {
                if (!isHousePoint(point))
                    continue;
                AddAmbient(point, ambientColor);
            }
        }
	}
}
