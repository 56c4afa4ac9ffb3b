/*
 * Lets structure placement be tuned in the editor. Each frame, including in edit mode, it builds
 * StructureData from the inspector fields and puts the object at the cell origin with the chosen
 * orientation. It then optionally moves the object to a tile-rect edge or toward a fixed wall.
 * When both moves are on, the wall move runs last and its position wins.
 */
using UnityEngine;
using UnityEngine.UI;
using Apocalypse.Model;
using Apocalypse.View.Spatial;
using Apocalypse.Services;
using Apocalypse.View;
using Apocalypse.Data.Spatial;

namespace Apocalypse.View.Utils
{
	[ExecuteInEditMode]
	public class StructureConfigDebug : MonoBehaviour
	{
		[Header ("Strcture config")]
		public Vector2 Offset;
		public Vector2 Size;
		public Vector2 BlockOffset;
		public Vector2 BlockSize;
		public Direction Orientation;
		[Header ("Move Options")]
		public Direction MoveDirection;
		public Direction MoveDirection2;
		[Range(0f,1f)]
		public float TileEdgeOffset;
		public bool MoveToTileEdge;
		public bool MoveToWall;
		public bool UseDoubleDirection;
		public bool UseBlockingRect;
		public bool InsideTile = true;

		WorldPosition _cellOrigin = new WorldPosition (0f, 0f);

		private WallData _wall;

		protected void OnEnable()
		{
			// Fixed test wall on the north side of the origin cell, built in OnEnable so it exists
			// before Update uses it.
			_wall = new WallData ()
			{
				Thickness = 0.125f,
				Direction = Direction.North,
				Position = new TileCoordinates (_cellOrigin.ToIntVector2 ()),
				Type = WallType.ThickOuter,
			};
		}

		public void Update()
		{
			transform.position = _cellOrigin.ToVector3 ();
			transform.rotation = Orientation.ToQuaternion ();

			var structure = new StructureData()
			{
				Size = Size,
				Offset = Offset,
				BlockSize = BlockSize,
				BlockOffset = BlockOffset,
				Orientation = Orientation,
				Origin = WorldPosition.Zero
			};

			var cellRect = StructureUtil.CellRect.Offset (_cellOrigin);
			// ExpandFromCenter receives minus twice TileEdgeOffset, between 0 and -2 given the
			// slider range.
			var tileRect = cellRect.ExpandFromCenter (-TileEdgeOffset*2f);

			if (MoveToTileEdge)
			{
				var dir1 = MoveDirection;
				var dir2 = MoveDirection2;
				// UseDoubleDirection selects the overload taking both move directions; otherwise
				// only MoveDirection is used.
				var cellPos = UseDoubleDirection ? 
					StructureUtil.MoveStructureToRectEdge(structure, tileRect, dir1, dir2, InsideTile, UseBlockingRect) :
					StructureUtil.MoveStructureToRectEdge(structure, tileRect, dir1, InsideTile, UseBlockingRect);
				transform.position = cellPos.ToVector3 ();
			}

			if (MoveToWall)
			{
				var dir = MoveDirection;
				var newPosition = StructureUtil.MoveStructureCloserToWall (structure, _wall, dir, UseBlockingRect);
				transform.position = newPosition.ToVector3 ();
			}
		}
	}
}
