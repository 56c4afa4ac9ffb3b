/*
 * Mirrors the level's page collection with pooled PageView objects. On injection it subscribes to
 * page additions and then builds views for pages already present. Each view is parented under this
 * object and returned to the pool when its page's Removed stream fires.
 */
using Apocalypse.Model.Spatial;
using Apocalypse.View.Profiler;
using System;
using UniRx;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;
using Apocalypse.Utils;
using Apocalypse.Model;

namespace Apocalypse.View.Spatial
{
	public class LevelView :ProfiledMonoBehaviour
	{
		private Level _model;
		private IDisposable _updateSubscription;

		private PageViewPool _pageViewPool;
		private World _world;

		[Inject]
		public void Construct(World world, PageViewPool pageViewPool)
		{
			_world = world;
			_model = world.Level;
			_pageViewPool = pageViewPool;

			// Guards against a second Construct call subscribing twice and creating duplicate
			// views for every page.
			if (_updateSubscription != null)
				return;

			_updateSubscription = _model.Pages.ObserveAdd()
				.ProfiledSubscribe(eventData => OnPageAdded(eventData.Value), "LevelView.OnPageAdded");

			InitPages();
		}

		private void OnPageAdded(Page page)
		{
			var pageView = _pageViewPool.GetObject(page);
			pageView.transform.parent = transform;

			// The pool is captured per page, so each page frees exactly the view created for it.
			page.Removed.ProfiledSubscribe(_ => OnPageRemoved(pageView), "LevelView.OnPageRemoved");
		}

		private void OnPageRemoved(PageView pageView)
		{
			_pageViewPool.FreeObject(pageView);
		}

		private void InitPages()
		{
			// Catches pages that existed before the subscription; null slots are skipped.
			for (int i = 0; i < _model.Pages.Count; i++)
			{
				var page = _model.Pages[i];
				if (page == null)
					continue;

				OnPageAdded(page);
			}
		}

		/// <summary>
		/// Disposes only the page-add subscription and clears it.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_updateSubscription != null)
			{
				_updateSubscription.Dispose();
				_updateSubscription = null;
			}
		}
	}
}
