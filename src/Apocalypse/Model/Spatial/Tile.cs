/*
 * Builds the walls of one map cell and reports any change to them through Changed. A Wall is
 * created through the factory for each WallData in the cell, and each wall's Health is observed.
 * Every health value re-emits the tile, and when a wall's health stream completes, that wall is
 * removed from Walls before the tile is emitted. Dispose disposes the walls still listed and drops
 * all health subscriptions.
 */
using Apocalypse.Data.Spatial;
using System;
using System.Collections.Generic;
using Apocalypse.Utils;
using UniRx;
using Zenject;

namespace Apocalypse.Model.Spatial
{
	public class Tile : IDisposable
	{
		private readonly Wall.Factory _wallFactory;

		/// <summary>
		/// Walls stays null when the cell has no data or no wall list, and HasObstacleInfo tests
		/// exactly that.
		/// </summary>
		public List<Wall> Walls;

		public readonly Subject<Tile> Changed = new Subject<Tile>();
		private readonly CompositeDisposable _disposables = new CompositeDisposable();

		[Inject]
		public Tile(TileCoordinates position, CellData data, Wall.Factory wallFactory)
		{
			Data = data;
			_wallFactory = wallFactory;

			Position = position;
			UpdateObstacleGeomety();
		}

		/// <summary>
		/// This is still true when Walls is empty, for example after every wall has been destroyed.
		/// </summary>
		public bool HasObstacleInfo => Walls != null;
		public CellData Data { get; private set; }
		public TileCoordinates Position { get; private set; }

		public void Dispose()
		{
			if (Walls != null)
			{
				for (int i = 0; i < Walls.Count; i++)
					Walls[i].Dispose();
			}
			// CompositeDisposable.Clear disposes every health subscription, so no further Changed
			// events come from the walls.
			_disposables.Clear();
		}

		private void UpdateObstacleGeomety()
		{
			if (Data == null || Data.Walls == null) return;

			Walls = new List<Wall>();
			for (int i = 0; i < Data.Walls.Count; i++)
			{
				var wall = _wallFactory.Create(Data.Walls[i]);
				Walls.Add(wall);

				// A ReactiveProperty emits its current value on subscribe, so OnWallChanged runs
				// once per wall during construction, before any outside code can be subscribed to
				// Changed.
				wall.Health
					.ProfiledDoOnCompleted(() => OnWallDestroyed(wall), "Tile.OnWallDestroyed")
					.ProfiledSubscribe(_ => OnWallChanged(wall), "Tile.OnWallChanged")
					.AddTo(_disposables);
			}
		}

		private void OnWallDestroyed(Wall wall)
		{
			// Removing the wall keeps Walls limited to live walls. The list itself remains
			// non-null.
			Walls.Remove(wall);
			Changed.OnNext(this);
		}

		private void OnWallChanged(Wall wall)
		{
			Changed.OnNext(this);
		}

		public override string ToString()
		{
			return "Tile " + Position;
		}

		public class Factory : Factory<TileCoordinates, CellData, Tile> { }
	}
}
