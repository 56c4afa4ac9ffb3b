/*
 * Wraps one StructureData as a destroyable obstacle that also supplies geometry buffs. The
 * constructor builds one outline from the data's size, offset, orientation and origin, and derives
 * the bounding rect. It then creates a DestroyableObject from the data's hit points and
 * durability, and an ObstacleData that shares the outline, that destroyable and the navigation
 * cost callback. Buffs count as active while the obstacle is active. Disposing the structure
 * disposes its obstacle.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Apocalypse.Model.Spatial
{
	public class Structure : IConfigurabeModelContract, IDisposable, IBuffProvider
	{
		/// <summary>
		/// The counter is shared by every Structure and advances once per construction, so ids read
		/// "Structure 0", "Structure 1" and so on, in creation order.
		/// </summary>
		private static long _tempIndexer;

		public readonly StructureData Data;
		public readonly ObstacleData Obstacle;
		public readonly DestroyableObject Destroyable;

		private WorldPosition[] _visionOutline;
		private WorldPosition[] _wallOutline;

		[Inject]
		public Structure(StructureData data, NavigationSettings navigationSettings)
		{
			Data = data;

			InstanceId = "Structure " + _tempIndexer++;

			// This call must come before ObstacleData is built, because the outline arrays it
			// fills are passed into that constructor.
			InitObstacleGeometry();

			Rect = StructureUtil.GetStructureRect(data);
			Destroyable = new DestroyableObject(data.Hp, data.Durability, Rect,
				data.DamagedEventId,
				data.DestroyedEventId);
			Obstacle = new ObstacleData(InstanceId, data.Flags, data.VisionFlags,
				_wallOutline, _visionOutline, this, Destroyable,
				navigationSettings.CalculateNavigationCost);
		}

		public string InstanceId { get; private set; }
		public IReactiveProperty<float> Health => Destroyable.Health;
		public WorldRect Rect { get; private set; }
		public GeometryBuffs AttackerBuffs => Data.AttackerBuffs;
		public GeometryBuffs DefenceBuffs => Data.DefenceBuffs;
		public bool IsBuffActive => Obstacle.Active;

		public void Dispose()
		{
			Destroy();
		}

		private void InitObstacleGeometry()
		{
			_wallOutline = StructureUtil.BuildStructureOutline(Data.Size, Data.Offset,
				Data.Orientation, Data.Origin);

			// The same array serves as both the wall outline and the vision outline, so a
			// structure blocks sight exactly along its walls.
			_visionOutline = _wallOutline;
		}

		private void Destroy()
		{
			Obstacle.Dispose();
		}

		public override string ToString()
		{
			return "Structure " + Data;
		}

		/// <summary>
		/// A structure counts as in range when the range overlaps any part of its rect, not only
		/// its center.
		/// </summary>
		public bool IsInRange(WorldRange range)
		{
			return range.OverlapsRect(Rect);
		}

		public class Factory : Factory<StructureData, Structure> { }
	}
}
