/*
 * Shares one tile mesh built once: 1×1 at height 0 with 4 subdivisions, giving 25 vertices and 32
 * triangles.
 */
using Apocalypse.Data.Geometry;
using Apocalypse.Model;
using Apocalypse.Services;
using UnityEngine;
using UnityEngine.Assertions;

namespace Apocalypse.View.Utils
{
    public static class Meshes
    {
        public static MeshData TileTemplate = MeshGenerator.TileWithSubdivs (0f,4); // per 1 qm
	}
}
