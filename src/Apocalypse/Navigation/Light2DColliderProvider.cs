/*
 * Answers 2D light occlusion queries by pairing each caster collider with a pooled VisionCollider
 * whose Physics2D collider is used for overlap and raycast checks. AddCollider and RemoveCollider
 * keep two dictionaries in step, and GetColliders uses the reverse one to turn physics hits back
 * into casters. SetNavigationArea adds four thin boxes around the navigation rectangle. Queries
 * accept only the XZ axis and throw on any other.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using static Apocalypse.Model.Spatial.ObstacleData;
using Apocalypse.NetClient.Models.Config;
using Light2D.Core;
using Services.Utils;
using Zenject;
using UnityEngine;

namespace Apocalypse.Navigation
{
	public class Light2DColliderProvider : IColliderProvider
	{
		/// <summary>
		/// Maps each registered caster to its pooled collider; because keys are unique, a caster is
		/// registered at most once.
		/// </summary>
		private readonly Dictionary<ICasterCollider, VisionCollider> _casterColliders;
		/// <summary>
		/// Reverse map from the physics collider to its caster, used to filter query hits.
		/// </summary>
		private readonly Dictionary<Collider2D, ICasterCollider> _colliderCasters;
		private readonly VisionColliderPool _visionColliderPool;
		
		private readonly VisionCollider[] _outerColliders;

		[Inject]
		public Light2DColliderProvider(VisionColliderPool visionColliderPool)
		{
			_visionColliderPool = visionColliderPool;
			_casterColliders = new Dictionary<ICasterCollider, VisionCollider>();
			_colliderCasters = new Dictionary<Collider2D, ICasterCollider>();
			_outerColliders = new VisionCollider[4];
			Enabled = true;
		}

		public bool Enabled { get; set; }

		public ICasterCollider[] GetColliders(Vector2 position, DynamicLight.AxisType axis, float radius, LayerMask layer)
		{
			if(axis != DynamicLight.AxisType.XZ)
			{
				throw new InvalidOperationException("Active axis mismatch");
			}

			// The depth range is unbounded, so only the layer mask and radius limit the hits.
			var unfiltered = ProfiledPhysics.OverlapCircleAll("Light2DColliderProvider.GetColliders", position, radius, layer, float.NegativeInfinity, float.PositiveInfinity);
			var result = new List<ICasterCollider>();

			for (var i = 0; i < unfiltered.Length; i++)
			{
				var collider2D = unfiltered[i];
				// Hits from colliders not registered here are dropped, so the result can be
				// shorter than the overlap list.
				if (_colliderCasters.ContainsKey(collider2D))
				{
					result.Add(_colliderCasters[collider2D]);
				} 
			}

			return result.ToArray();
		}

		public Vector2 GetRaycastPoint(Vector2 positionFrom, Vector2 positionTo, DynamicLight.AxisType axis, float distance, LayerMask layer)
		{
			if (axis != DynamicLight.AxisType.XZ)
			{
				throw new InvalidOperationException("Active axis mismatch");
			}
			
			var result = ProfiledPhysics.Raycast2D("Light2DColliderProvider.GetRaycastPoint", positionFrom, positionTo - positionFrom, distance, layer, float.NegativeInfinity, float.PositiveInfinity);

			// The ray points toward positionTo, but its length is distance rather than the gap
			// between the points; when nothing is hit, the target point itself is returned.
			return result ? result.point : positionTo;
		}

		public void AddCollider(ICasterCollider collider)
		{
			if (!_casterColliders.ContainsKey(collider))
			{
				var visionCollider = _visionColliderPool.GetObject(collider);
				_casterColliders.Add(collider, visionCollider);
				_colliderCasters.Add(visionCollider.GetCollider2D(), collider);
			}
		}

		public bool RemoveCollider(ICasterCollider collider)
		{
			if (_casterColliders.ContainsKey(collider))
			{
				var visionCollider = _casterColliders[collider];
				// The Collider2D key is read and removed before the VisionCollider goes back to
				// the pool.
				_colliderCasters.Remove(visionCollider.GetCollider2D());
				_visionColliderPool.FreeObject(visionCollider);
				return _casterColliders.Remove(collider);
			}

			return false;
		}

		public void SetNavigationArea(WorldRect navRect)
		{
			for (var i = 0; i < _outerColliders.Length; i++)
			{
				var outerCollider = _outerColliders[i];
				if (outerCollider != null)
				{
					_visionColliderPool.FreeObject(outerCollider);
				}
			}
			
			// Each strip is 0.5 thick and lies just outside one edge, offset by 0.25 so the four
			// strips cover the corners without overlapping. For a 10 by 10 rectangle at the
			// origin, the top strip spans x -5 to 5.5 and y 5 to 5.5, and the bottom strip spans x
			// -5.5 to 5 and y -5.5 to -5.
			AddCollider(new Light2DCollider(GetBoxPolygon(new WorldPosition(navRect.CenterX + 0.25f, navRect.CenterY + navRect.SizeY / 2 + 0.25f), new WorldPosition(navRect.SizeX + 0.5f, 0.5f)), VisionFlags.Full));
			AddCollider(new Light2DCollider(GetBoxPolygon(new WorldPosition(navRect.CenterX - 0.25f, navRect.CenterY - navRect.SizeY / 2 - 0.25f), new WorldPosition(navRect.SizeX + 0.5f, 0.5f)), VisionFlags.Full));
			AddCollider(new Light2DCollider(GetBoxPolygon(new WorldPosition(navRect.CenterX + navRect.SizeX / 2 + 0.25f, navRect.CenterY - 0.25f), new WorldPosition(0.5f, navRect.SizeY + 0.5f)), VisionFlags.Full));
			AddCollider(new Light2DCollider(GetBoxPolygon(new WorldPosition(navRect.CenterX - navRect.SizeX / 2 - 0.25f, navRect.CenterY + 0.25f), new WorldPosition(0.5f, navRect.SizeY + 0.5f)), VisionFlags.Full));
		}

		private WorldPosition[] GetBoxPolygon(WorldPosition center, WorldPosition size)
		{
			// Corners go min-min, min-max, max-max, max-min, so consecutive points share an edge
			// of the box.
			var points = new WorldPosition[4];
			points[0] = new WorldPosition(center.X - size.X / 2, center.Y - size.Y / 2);
			points[1] = new WorldPosition(center.X - size.X / 2, center.Y + size.Y / 2);
			points[2] = new WorldPosition(center.X + size.X / 2, center.Y + size.Y / 2);
			points[3] = new WorldPosition(center.X + size.X / 2, center.Y - size.Y / 2);

			return points;
		}
	}
}
