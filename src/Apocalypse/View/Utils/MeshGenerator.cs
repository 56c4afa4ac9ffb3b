/*
 * Builds MeshData (vertices, UVs, indices) for flat shapes on the XZ plane. It makes triangle fans
 * around a center from an outline, fans from a convex outline's first corner, and subdivided
 * square tiles. It also makes rectangles around a wall segment, whose corners can be fed to the
 * fan builders. The center-fan builders duplicate vertices, three per outline point. Clone copies
 * a Unity Mesh.
 */
using UnityEngine;
using Apocalypse.Data.Geometry;
using System.Linq;
using Apocalypse.TempCode;

namespace Apocalypse.View.Utils
{
	public static class MeshGenerator
	{
		public static readonly float UvCorrection = 0f;
		/// <summary>
		/// One tile's corners around the origin at height 0, in X,Z order (-,+), (+,+), (+,-),
		/// (-,-).
		/// </summary>
		public static readonly Vector3[] TileMeshOutline = new []
		{
			new Vector3 (-LevelGeometryConstants.TileSizeHalf, 0f, LevelGeometryConstants.TileSizeHalf),
			new Vector3(LevelGeometryConstants.TileSizeHalf, 0f, LevelGeometryConstants.TileSizeHalf),
			new Vector3(LevelGeometryConstants.TileSizeHalf, 0f, -LevelGeometryConstants.TileSizeHalf),
			new Vector3(-LevelGeometryConstants.TileSizeHalf, 0f, -LevelGeometryConstants.TileSizeHalf)
		};

		public static MeshData FromSequentialPoints(Vector3[] points, Vector2 size)
		{
			return FromSequentialPoints (points, size, Vector3.zero);
		}

		/// <summary>
		/// Emits one triangle (offset, point i, point i+1) per point, wrapping the last point back
		/// to the first, so N points give 3N vertices. UVs are XZ coordinates shifted by half of
		/// size and are not normalised: with zero offset and size (2,2), point (1,0,1) gets UV
		/// (2,2) and the center gets (1,1).
		/// </summary>
		public static MeshData FromSequentialPoints(Vector3[] points, Vector2 size, Vector3 verticesOffset)
		{
			var verticesCount = points.Length * 3;
			var vertices = new Vector3[verticesCount]; var verticesId = 0;
			var uvs = new Vector2[verticesCount]; var uvsId = 0;
			var indices = new int[verticesCount]; var indicesId = 0;

			// all indices will be sequential (0, 1, 2, 3...), as the points given are already in order and grouped clockwise
			// just convert every three consecutive points to the equivalent triangle format
			var halfSize = size / 2f;
			for (var i = 0; i < points.Length; i++)
			{
				var current = points[i]+verticesOffset; ;
				var next = points[(i + 1) % points.Length]+verticesOffset;

				vertices[verticesId++] = verticesOffset;
				vertices[verticesId++] = current;
				vertices[verticesId++] = next;

				uvs[uvsId++] = halfSize;
				uvs[uvsId++] = new Vector2(halfSize.x + current.x, halfSize.y + current.z);
				uvs[uvsId++] = new Vector2(halfSize.x + next.x, halfSize.y + next.z);

				// The array slot is chosen before the post-increment, so slot k gets k; the three
				// lines give 3i, 3i+1, 3i+2.
				indices[indicesId] = indicesId++;
				indices[indicesId] = indicesId++;
				indices[indicesId] = indicesId++;
			}

			return new MeshData (vertices, uvs, indices);
		}

		/// <summary>
		/// Same fan, but around centerPoint with the center's UV fixed at (0.5,0.5); uvOutline
		/// needs at least as many entries as pointOutline.
		/// </summary>
		public static MeshData FromSequentialPoints(Vector3[] pointOutline, Vector3 centerPoint, Vector2[] uvOutline)
		{
			var verticesCount = pointOutline.Length * 3;
			var vertices = new Vector3[verticesCount]; var verticesId = 0;
			var uvs = new Vector2[verticesCount]; var uvsId = 0;
			var indices = new int[verticesCount]; var indicesId = 0;

			var centerUv = new Vector2(0.5f,0.5f);

			// all indices will be sequential (0, 1, 2, 3...), as the points given are already in order and grouped clockwise
			// just convert every three consecutive points to the equivalent triangle format
			for (var i = 0; i < pointOutline.Length; i++)
			{
				var current = pointOutline[i];
				var next = pointOutline[(i + 1) % pointOutline.Length];

				vertices[verticesId++] = centerPoint;
				vertices[verticesId++] = current;
				vertices[verticesId++] = next;

				uvs[uvsId++] = centerUv;
				uvs[uvsId++] = uvOutline[i];
				uvs[uvsId++] = uvOutline[(i + 1) % uvOutline.Length];

				indices[indicesId] = indicesId++;
				indices[indicesId] = indicesId++;
				indices[indicesId] = indicesId++;
			}

			return new MeshData (vertices, uvs, indices);
		}

		/// <summary>
		/// Fans from corner 0 and uses the given arrays as vertices and UVs without copying them: a
		/// pentagon gives (0,1,2), (0,2,3), (0,3,4). Fewer than three points makes the triangle
		/// count negative, and the index allocation throws. A missing uvOutline yields zero UVs.
		/// </summary>
		public static MeshData FromSequentialConvexPoints(Vector3[] pointOutline, Vector2[] uvOutline = null)
		{
			uvOutline = uvOutline ?? new Vector2[pointOutline.Length];

			var trianglesCount = pointOutline.Length - 2;
			var indices = new int[trianglesCount * 3];

			// convex polygons from the first corner
			for (var i = 0; i < trianglesCount; i++)
			{
				indices[i * 3] = 0;
				indices[i * 3 + 1] = 1 + i;
				indices[i * 3 + 2] = 2 + i;
			}

			// corrigate uvs
			if (UvCorrection > 0f)
			{
				for (var i=0; i<uvOutline.Length; i++)
				{
					uvOutline [i] = new Vector2 ((uvOutline[i].x-0.5f)*(1f-UvCorrection)+0.5f, (uvOutline[i].y-0.5f)*(1f-UvCorrection)+0.5f);
				}
			}

			return new MeshData (pointOutline, uvOutline, indices);
		}

		/// <summary>
		/// Grid of (subdivs+1)² vertices at height ground, spanning width on X and length on Z
		/// around the origin, with UVs from 0 to 1. subdivs must be at least 1 because xCount-1 is
		/// a divisor.
		/// </summary>
		public static MeshData TileWithSubdivs(float ground = 0f, int subdivs = 1, float length = 1f, float width = 1f)
		{
			var xCount = subdivs + 1;
			var zCount = subdivs + 1;
			var vertices = new Vector3[xCount*zCount];

			// vertices
			for (var z=0; z< zCount; z++)
			{
				var dz = ((float)z / (float)(zCount-1) - 0.5f) * length;
				for(var x=0; x<xCount; x++)
				{
					var dx = ((float)x / (float)(xCount-1) - 0.5f) * width;
					vertices[x+z*xCount] = new Vector3 (dx, ground, dz);
				}
			}

			// uv
			var uvs = new Vector2[vertices.Length];
			for(var z=0; z<zCount; z++)
			{
				for(var x=0; x<xCount; x++)
				{
					uvs [x+z*xCount] = new Vector2 (((float)x) / (float)(xCount-1), ((float)z) / (float)(zCount-1));
				}
			}

			// triangles
			var quadCount = (xCount-1)*(zCount-1);
			var triangles = new int[quadCount*6];
			var trId = 0;
			for(var i=0; i<quadCount; i++)
			{
				// Row-major index of the quad's first corner. With subdivs 4 (xCount 5), quad 5 is
				// column 1, row 1: vertex 6, triangles (11,7,6) and (11,12,7).
				var count = i % (xCount-1) + (i / (zCount-1) * xCount);
				triangles [trId++] = count + xCount;
				triangles [trId++] = count + 1;
				triangles [trId++] = count;
				triangles [trId++] = count + xCount;
				triangles [trId++] = count + xCount + 1;
				triangles [trId++] = count + 1;
			}

			return new MeshData (vertices, uvs, triangles);
		}

		/// <summary>
		/// Offsets both ends by thickness to each side in XZ, so the rectangle is twice thickness
		/// wide: (0,0,0)→(2,0,0) with 0.1 gives (0,0,0.1), (2,0,0.1), (2,0,-0.1), (0,0,-0.1).
		/// </summary>
		public static Vector3[] BuildWallOutline(Vector3 from, Vector3 to, float thickness)
		{
			var wallVector = (to - from).normalized;
			var toDirnl = new Vector3 (-wallVector.z, 0, wallVector.x) * thickness;
			var toDir = new Vector3(wallVector.z, 0, -wallVector.x) * thickness;
			return new [] { from + toDirnl, to + toDirnl, to + toDir, from + toDir };
		}

		public static MeshData BuildCubeMesh(Vector3 center, float size)
		{
			return default(MeshData);
		}

		/// <summary>
		/// Copies only name, vertices, first UV set, normals, tangents, bounds and per-submesh
		/// triangles; subMeshCount is set in the initializer first, so every SetTriangles index is
		/// valid.
		/// </summary>
		public static Mesh Clone(this Mesh source)
		{
			var mesh = new Mesh
			{
				name = source.name,
				vertices = source.vertices,
				uv = source.uv,
				normals = source.normals,
				subMeshCount = source.subMeshCount,
				tangents = source.tangents,
				bounds = source.bounds,
			};

			for (var i = 0; i < source.subMeshCount; i++)
				mesh.SetTriangles(source.GetTriangles(i), i);

			return mesh;
		}
	}
}
