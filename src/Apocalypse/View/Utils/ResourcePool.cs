/*
 * Pools view instances per prefab. The constructor loads each prefab in a resource folder that
 * carries a TSkin component, keys it by prefab name and preloads instances into per-name stacks.
 * Create pops a pooled instance or instantiates one through the DI container, parents it and calls
 * Init. Free deactivates it, calls its Free and pushes it back. FreeOnEvent ties an instance's
 * return to an observable, and Free disposes that subscription.
 */
using System.Collections.Generic;
using Apocalypse.View.Entity;
using Zenject;
using System;
using System.Linq;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using ILogger = Apocalypse.Utils.ILogger;

namespace Apocalypse.View.Utils
{
	public abstract class ResourcePool<TSkin, TModel> : IResourcePool<TSkin, TModel> where TSkin : ISkinResource<TModel> where TModel : class
	{
		private readonly Dictionary<TSkin, IDisposable> _eventSubscriptions = new Dictionary<TSkin, IDisposable>();
		private readonly Dictionary<string, Stack<TSkin>> _resourcePools = new Dictionary<string, Stack<TSkin>>();
		private readonly Dictionary<string, GameObject> _resourcePrefabs = new Dictionary<string, GameObject>();
		private readonly DiContainer _container;
		protected readonly Transform _containerTransform;
		private readonly ILogger _logger;
		private readonly bool _reparentOnFree;

		protected ResourcePool(DiContainer container, string resourceGroup, int maxPreloadAmount, ILogger logger, Transform containerTransform, bool reparentOnFree = true)
		{
			_container = container;
			_logger = logger;
			_containerTransform = containerTransform;
			// Forced true while preloading so preloaded instances land under the container; the
			// caller's choice takes effect only after the loop.
			_reparentOnFree = true;

			var resources = Resources.LoadAll(resourceGroup);
			foreach (var resource in resources)
			{
				var prefab = (GameObject) resource;
				if (prefab == null)
				{
					continue;
				}

				var skin = prefab.GetComponent<TSkin>();
				if (skin == null)
				{
					continue;
				}

				var resourceId = prefab.name;

				_resourcePrefabs[resourceId] = prefab;

				// fill pool with resources with PreloadSkin flag
				for (var i = 0; i < Math.Min(skin.PreloadAmount, maxPreloadAmount); i++)
				{
					var skinInstance = _container.InstantiatePrefab(prefab).GetComponent<TSkin>();
					Free(resourceId, skinInstance);
				}
			}

			_reparentOnFree = reparentOnFree;
		}

		// spawns new skin instance
		// this skin will be added to the pool after Free method is called on it
		public virtual TSkin Create(string resourceId, TModel model)
		{
			if (!_resourcePrefabs.ContainsKey(resourceId))
			{
				_logger.Warning($"ResourceSkinLoader > skin not found for resource: {resourceId}");
				return default(TSkin);
			}

			TSkin skin;

			// A name with no preloaded or freed instances has no stack yet, so it falls back to
			// instantiation.
			var pool = _resourcePools.ContainsKey(resourceId) ? _resourcePools[resourceId] : null;
			if (pool != null && pool.Count > 0)
			{
				skin = pool.Pop();
			}
			else
			{
				var prefab = _resourcePrefabs[resourceId];
				skin = _container.InstantiatePrefab(prefab).GetComponent<TSkin>();
			}

			// worldPositionStays false keeps the prefab's local pose relative to the container.
			skin.transform.SetParent(_containerTransform,false);
			skin.Init (resourceId, model);
			return skin;
		}

		/// <summary>
		/// Returns the skin to the stack keyed by the ResourceId the skin itself reports.
		/// </summary>
		public void Free(TSkin skin)
		{
			Free (skin.ResourceId, skin);
		}

		public TSkin Create(string resourceId, TModel model, Vector3 position)
		{
			var skin = Create(resourceId, model);
			if (skin != null)
			{
				skin.transform.position = position;
				skin.transform.SetParent(_containerTransform,false);
			}
			return skin;
		}

		// free up skin to the resource pool
		private void Free(string resourceId, TSkin skin)
		{
			// create pool if missing
			Stack<TSkin> pool;
			if (_resourcePools.ContainsKey(resourceId))
			{
				pool = _resourcePools[resourceId];
			}
			else
			{
				pool = new Stack<TSkin>();
				_resourcePools.Add(resourceId, pool);
			}
            
            // remove event connection, if any
			if (_eventSubscriptions.ContainsKey(skin))
			{
				_eventSubscriptions[skin].Dispose();
				_eventSubscriptions.Remove(skin);
			}

			// clean existing transform
			if (_reparentOnFree)
			{
				skin.transform.SetParent (_containerTransform, false);
			}
			skin.gameObject.SetActive(false);
			skin.Free();

			// push skin to the pool
			pool.Push(skin);
		}

		/// <summary>
		/// Replaces any earlier subscription for the skin; when the stream emits, the skin is freed
		/// and Free disposes this subscription.
		/// </summary>
		protected void FreeOnEvent(TSkin skin, IObservable<Unit> eventStream, string subscriptionId)
		{
			// clean old subscription, if any
			if (_eventSubscriptions.ContainsKey (skin))
			{
				_eventSubscriptions [skin].Dispose ();
			}

			// add new subscription, so the skin will be freed up on the given event
			_eventSubscriptions[skin] = eventStream.ProfiledSubscribe (_ => Free (skin), subscriptionId);
		}
	}
}
