/*
 * Forces the menu scene's UI objects, player state and services into existence at Awake by
 * resolving each from the injected container, then wires the UI pieces that need a camera or a
 * parent.
 */
using System;
using Apocalypse.GameMenu.Service;
using Apocalypse.GameMenu.Service.Storage;
using Apocalypse.Reports;
using Apocalypse.Services;
using Apocalypse.Setup.Settings;
using Apocalypse.View.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI;
using Apocalypse.View.Utils;
using Apocalypse.WebApi;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using Object = System.Object;

namespace Apocalypse.Bootstrap.Menu
{
	public class MenuInit : ProfiledMonoBehaviour
	{
		private DiContainer _container;

		[Inject]
		public void Construct(
				DiContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// UI is resolved first, then player state, then the remaining services; this relies on
		/// Construct having set _container.
		/// </summary>
		public void Awake()
		{
			InitUi();
			LoadPlayerData();

			EnsureCreated<EntityRootView>();

			EnsureCreated<PlayerModificationsController>();

			//Services
			EnsureCreated<SoundManager>();

			EnsureCreated<Commands.UnitAction.ParametersCalculator>();

            // Empties the player's game log each time the menu starts.
            EnsureCreated<GameLogForPlayer>().Clear();
		}

		private void LoadPlayerData()
		{
			var playerState = EnsureCreated<PlayerStateStorage>();
			playerState.Initialize(true);
		}

		private void InitUi()
		{
			EnsureCreated<GestureSettings>();

			var worldCamera = EnsureCreated<Camera>();

			var canvas = EnsureCreated<Canvas>();
			// Makes the canvas use the camera resolved just above.
			canvas.worldCamera = worldCamera;

			// Start disabled

			var uiPlayerUnit = EnsureCreated<UIPlayerUnit>();
			// Passing false keeps the element's local layout values instead of preserving its
			// world position under the canvas.
			uiPlayerUnit.transform.SetParent(canvas.transform, false);
			uiPlayerUnit.gameObject.SetActive(false);

			var uiNotificationButton = EnsureCreated<UINotificationButton>();
			uiNotificationButton.transform.SetParent(canvas.transform, false);
			uiNotificationButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// Resolving makes the container build any bound instance not yet created, which is all
		/// that ensuring creation means here.
		/// </summary>
		private T EnsureCreated<T>()
		{
			return _container.Resolve<T>();
		}
	}
}
