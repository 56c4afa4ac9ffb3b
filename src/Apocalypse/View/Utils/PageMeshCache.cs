/*
 * Caches meshes per ModelType so pages matching a type in _cachedTypes reuse one Mesh, while pages
 * matching none get a fresh mesh from the caller's factory each call. Dictionary access is locked;
 * mesh creation is not.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Apocalypse.Data;
using Apocalypse.Model.Spatial;
using Apocalypse.TempCode;
using UnityEngine;

namespace Apocalypse.View.Utils
{
	public class PageMeshCache : ICache<Page, Mesh>
	{
		[SuppressMessage("ReSharper", "InconsistentNaming")]
		public enum ModelType
		{
			Generic
		}

		private readonly Dictionary<ModelType, Mesh> _cache = new Dictionary<ModelType, Mesh> ();
		private readonly ModelType[] _cachedTypes = new ModelType[] {};

		public PageMeshCache ()
		{
		}

		public Mesh GetOrCreate (Page page, Func<Mesh> createFun)
		{
			for (var i=0; i<_cachedTypes.Length; i++)
			{
				var type = _cachedTypes [i];
				if (ContainsOnly (page, type))
				{
					// try to find in cache
					lock (_cache)
					{
						if (_cache.ContainsKey (type))
						{
							return _cache [type];
						}
					}

					// create
					var mesh = createFun.Invoke ();
					lock (_cache)
					{
						_cache [type] = mesh;
					}
					return mesh;
				}
			}

			// cache not applicable - just generate mesh data
			return createFun.Invoke ();
		}

		/// <summary>
		/// Drops the cached entry for each type the page matches so the next GetOrCreate rebuilds
		/// it; the Mesh itself is not destroyed here.
		/// </summary>
		public void Invalidate(Page page)
		{
			for (var i=0; i<_cachedTypes.Length; i++)
			{
				var type = _cachedTypes [i];
				if (ContainsOnly (page, type))
				{
					lock (_cache)
					{
						_cache.Remove (type);
					}
				}
			}
		}

		public void Dispose ()
		{
			Clear ();
		}

		public void Clear()
		{
			lock(_cache)
			{
				_cache.Clear ();
			}
		}

		private static bool ContainsOnly(Page page, ModelType type)
		{
			return true;
		}
	}
}
