/*
 * Turns one WallData into a repairable obstacle that supplies geometry buffs. The
 * WallMeshGenerator builds the wall outline, and also a separate vision outline that uses the
 * navigation settings' window offset. The bounding rect and a center point are derived from these
 * outlines. The outlines and a DestroyableObject are then shared with an ObstacleData. Health
 * lives in the destroyable. Repair raises it toward durability, and GetRepairPosition picks a spot
 * half a unit from the center on the side a repairer approaches from. Disposing the wall disposes
 * its obstacle.
 */
using System;
using System.Linq;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Utils;
using UnityEngine;
using UniRx;
using Zenject;
using ViewExtensions = Apocalypse.View.Utils.ViewExtensions;

namespace Apocalypse.Model.Spatial
{
	public class Wall : IDisposable, IBuffProvider, IRepairableGeometry
	{
		/// <summary>
		/// This counter is separate from the one in Structure, so wall ids start at "Wall 0"
		/// independently of structure ids.
		/// </summary>
		private static long _tempIndexer;

		public readonly WallData Data;
		public readonly ObstacleData Obstacle;
		public readonly DestroyableObject Destroyable;

		private readonly LevelGeometrySettings _levelGeometrySettings;
		private readonly NavigationSettings _navigationSettings;
		private readonly WallMeshGenerator _wallMeshGenerator;

		private WorldPosition[] _visionOutline;
		private WorldPosition[] _wallOutline;

		[Inject]
		public Wall(WallData data, LevelGeometrySettings levelGeometrySettings,
			NavigationSettings navigationSettings, WallMeshGenerator wallMeshGenerator)
		{
			InstanceId = "Wall " + _tempIndexer++;

			_levelGeometrySettings = levelGeometrySettings;
			_navigationSettings = navigationSettings;
			_wallMeshGenerator = wallMeshGenerator;
			Data = data;

			// The outlines must exist before Rect is taken from them and before they are handed to
			// ObstacleData.
			InitObstacleGeometry();

			// Rect is the smallest box holding every outline point.
			Rect = WorldRect.BoundingPoints(_wallOutline);
			CenterPosition = CalculateCenterPosition();
			Destroyable = new DestroyableObject(data.Hp, data.Durability, Rect,
				data.DamagedEventId,
				data.DestroyedEventId);
			Obstacle = new ObstacleData(InstanceId, data.Flags, data.VisionFlags,
				_wallOutline, _visionOutline, this, Destroyable,
				_navigationSettings.CalculateNavigationCost);
		}

		public string InstanceId { get; private set; }
		public IReactiveProperty<float> Health => Destroyable.Health;
		public bool IsDamaged => Destroyable.IsDamaged;
		/// <summary>
		/// This is the shortfall from durability. For example, durability 100 and health 60 give
		/// 40.
		/// </summary>
		public float MaterialsNeeded => Destroyable.Durability - Destroyable.Health.Value;
		public WorldRect Rect { get; private set; }
		public WorldPosition CenterPosition { get; private set; }
		public GeometryBuffs AttackerBuffs => Data.AttackerBuffs;
		public GeometryBuffs DefenceBuffs => Data.DefenceBuffs;
		public bool IsBuffActive => Obstacle.Active;

		public void Dispose()
		{
			Destroy();
		}

		private void InitObstacleGeometry()
		{
			_wallOutline = _wallMeshGenerator.BuildWallOutline(Data);
			_visionOutline = _wallMeshGenerator.BuildWallVisionOutline(Data,
				_navigationSettings.WallToWindowVisionOffset);
		}

		public void Repair(float amount)
		{
			// Repair is skipped for non-positive amounts and for walls already at full durability;
			// otherwise health grows by the amount, up to the durability.
			if (amount <= 0 || Health.Value >= Data.Durability) return;
			// For example, with durability 100, health 90 and amount 25, health becomes min(115,
			// 100) = 100.
			Health.Value = Math.Min(Health.Value + amount, Data.Durability);
		}

		private void Destroy()
		{
			Obstacle.Dispose();
		}

		private WorldPosition CalculateCenterPosition()
		{
			// For an outside wall, both endpoints are shifted by half of OutsideWallThickness
			// along the negative X axis rotated by the wall's direction. The midpoint therefore
			// lands in the middle of the thick wall, not on its edge line.
			if (Data.IsOutside)
			{
				var widthOffset = WorldPosition.FromVector3(ViewExtensions.ToQuaternion(Data.Direction) * new Vector3(-_levelGeometrySettings.OutsideWallThickness / 2, 0, 0));
				var centerOfTile = WorldPosition.Lerp(Data.GetStartCoordinates().ToWorldPosition() + widthOffset, Data.GetEndCoordinates().ToWorldPosition() + widthOffset, 0.5f);
				return centerOfTile;
			}

			// For other walls, the center is the midpoint between the start and end tile
			// coordinates.
			return WorldPosition.Lerp(Data.GetStartCoordinates().ToWorldPosition(), Data.GetEndCoordinates().ToWorldPosition(), 0.5f);
		}

		/// <summary>
		/// Both offset components point back toward from. For example, with center (5,5), from
		/// (7,5) and an East wall, direction.X is -2, so X gets +0.5 and Y gets 0, giving (5.5,5).
		/// </summary>
		public WorldPosition GetRepairPosition(WorldPosition from)
		{
			var direction = CenterPosition - from;
			var orientation = Data.Direction;

			// North and South walls get no X offset and West and East walls get no Y offset, so
			// the remaining axis decides the side of the wall.
			return CenterPosition + new WorldPosition(
				orientation == Direction.North || orientation == Direction.South ? 0 : direction.X < 0 ? 0.5f : -0.5f,
				orientation == Direction.West || orientation == Direction.East ? 0 : direction.Y < 0 ? 0.5f : -0.5f);
		}

		public override string ToString()
		{
			return $"Repairable #{InstanceId} {Data}";
		}

		/// <summary>
		/// The range test goes through the WallData itself, not through Rect as Structure does.
		/// </summary>
		public bool IsInRange(WorldRange range)
		{
			return Data.IsInRange(range);
		}

		public class Factory : Factory<WallData, Wall> { }
	}
}
