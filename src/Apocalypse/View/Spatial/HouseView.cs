/*
 * Builds house geometry from an injected House when injection runs. For each cell of the house
 * region, it converts the cell to world space and builds a cube of wall thickness, then collects
 * the cubes as CombineInstance entries. Helper methods collect an outline by following wall
 * connections from a first wall.
 */
using Apocalypse.Data;
using Apocalypse.Data.Geometry;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Spatial
{
	public class HouseView : ProfiledMonoBehaviour
	{
		private Mesh _houseOutline;

		[Inject]
		protected void PostInject(House house)
		{
			var cellRegion = house.Region;

			var meshes = new List<CombineInstance>();

			float wallThickness = 1f;
			var tileOriginOffset = TempCode.LevelGeometryConstants.TileOriginOffset;
			// The tile offset's y is replaced by half the thickness before it is subtracted from
			// each cell position.
			tileOriginOffset.y = wallThickness / 2;
			foreach (var localCell in cellRegion.EnumerateCells(~0))
			{
				var cellWorldPosition = house.LocalToWorld(cellRegion.Origin + localCell);
				var meshData = MeshGenerator.BuildCubeMesh(cellWorldPosition.ToVector3() - tileOriginOffset, wallThickness);
				meshes.Add(new CombineInstance()
				{
					mesh = meshData.ToMesh(),
					subMeshIndex = 0,
				});
			}
		}

		/// <summary>
		/// Walks the wall chain, then repeats the first point to close the polygon; the walk always
		/// adds at least one point, so outline[0] exists.
		/// </summary>
		private List<Vector3> BuildOutline(WallData firstWall)
		{
			var outline = new List<Vector3>();
			BuildWallOutlineRecursive(firstWall, outline);
			outline.Add(outline[0]);
			return outline;
		}

		/// <summary>
		/// Records each wall's start and follows only the first connection at its end, stopping
		/// when a wall has none.
		/// </summary>
		private void BuildWallOutlineRecursive(WallData wallData, List<Vector3> outline)
		{
			outline.Add(wallData.GetStartPosition().ToVector3());
			var nextWalls = wallData.GetConnectionsAtEnd();
			if (nextWalls != null && nextWalls.Length > 0)
				BuildWallOutlineRecursive(nextWalls[0], outline);
		}
	}
}
