/*
 * Builds a row of selection icons and keeps their highlight in sync with the selected entity: one
 * icon per player unit from the World, plus one for the player's PvP core if present. Signals
 * drive everything. A click selects an entity, a double click selects it and recenters the camera,
 * a next-unit request cycles through functional human units, and any selection signal updates the
 * highlight. Handlers are attached in Construct and detached in OnDestroy, while icons exist only
 * after Start; _icons maps each icon back to its entity for the click handlers.
 */
using System;
using System.Collections.Generic;
using Apocalypse.GameMenu.Service;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Metrics;
using Apocalypse.Services;
using Apocalypse.Services.Metrics;
using Apocalypse.Signals;
using Apocalypse.View.Profiler;
using Apocalypse.View.UI;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// Component for panel with selection icons of the player's units and core
/// </summary>
public class UIPlayerEntitySelectionPanel : ProfiledMonoBehaviour
{
	[SerializeField] private UISelectPlayerEntityIcon _iconPrefab;
	[SerializeField] private UINextUnitButton _nextUnitPrefab;

	private IInstantiator _instantiator;
	private World _world;

	private CompositeDisposable _disposables = new CompositeDisposable();
	/// <summary>
	/// Filled once in Start; the click handlers look entities up by icon here.
	/// </summary>
	private Dictionary<UISelectPlayerEntityIcon, GameEntity> _icons;

	/// <summary>
	/// Fixed metric descriptors in the "Experiments" group, with tag names paired to values,
	/// tracked on next-unit and avatar presses.
	/// </summary>
	private static class Metrics
	{
		public static readonly MetricsMeta CharNextUnitPress = new MetricsMeta(
			"Experiments",
			new[] { "name", "value" },
			new[] { "CharSelection", "NextUnitPress"});

		public static readonly MetricsMeta CharAvatarPress = new MetricsMeta(
		"Experiments",
		new[] { "name", "value" },
		new[] { "CharSelection", "AvatarPress" });
	}

	private UIClickedPlayerEntitySignal _clickedPlayerEntitySignal;
	private ExecutiveEntitySelectedSignal _playerEntitySelectedSignal;
	private UIDoubleClickedPlayerEntitySignal _uiDoubleClickedPlayerEntitySignal;

	private ExecutiveEntitySelectedSignal.Trigger _playerEntitySelectedTrigger;
	private ExecutiveEntityCenterInCameraSignal.Trigger _executiveEntityCenterInCameraTrigger;

	/// <summary>
	/// The last selected entity, kept so Start can apply its highlight and next-unit cycling can
	/// continue from it.
	/// </summary>
	private GameEntity _selectedEntity;
	private PlayerUnitManager _playerUnitManager;
	private GameSessionData _gameSessionData;
	private SelectNextUnitSignal _selectNextUnitSignal;

	private void Awake()
	{
		_disposables = new CompositeDisposable();
		_icons = new Dictionary<UISelectPlayerEntityIcon, GameEntity>();
	}

	[Inject]
	private void Construct(
		IInstantiator instantiator,
		ExecutiveEntitySelectedSignal executiveEntitySelectedSignal,
		ExecutiveEntitySelectedSignal.Trigger executiveEntitySelectedTrigger,
		ExecutiveEntityCenterInCameraSignal.Trigger executiveEntityCenteredTrigger,
		UIDoubleClickedPlayerEntitySignal uiDoubleClickedPlayerEntitySignal,
		GameSessionData gameSessionData,
		PlayerUnitManager playerUnitManager,
		UIClickedPlayerEntitySignal clickedPlayerEntitySignal,
		SelectNextUnitSignal selectNextUnitSignal,
		World world)
	{
		_instantiator = instantiator;
		_world = world;

		_playerEntitySelectedSignal = executiveEntitySelectedSignal;
		_playerEntitySelectedTrigger = executiveEntitySelectedTrigger;
		_executiveEntityCenterInCameraTrigger = executiveEntityCenteredTrigger;

		_clickedPlayerEntitySignal = clickedPlayerEntitySignal;
		_uiDoubleClickedPlayerEntitySignal = uiDoubleClickedPlayerEntitySignal;

		_playerUnitManager = playerUnitManager;
		_gameSessionData = gameSessionData;
		_selectNextUnitSignal = selectNextUnitSignal;

		// Subscribing here means a selection can arrive before Start has created icons;
		// UpdateSelectionView then only records the entity, because _icons is still empty.
		_clickedPlayerEntitySignal.Event += OnClickEntityIcon;
		_uiDoubleClickedPlayerEntitySignal.Event += OnDoubleClickEntityIcon;
		_playerEntitySelectedSignal.Event += UpdateSelectionView;
		_selectNextUnitSignal.Event += OnClickNextUnit;
	}

	protected override void OnDestroy()
	{
		_disposables.Dispose();

		if (_clickedPlayerEntitySignal != null)
		{
			_clickedPlayerEntitySignal.Event -= OnClickEntityIcon;
		}

		if (_playerEntitySelectedSignal != null)
		{
			_playerEntitySelectedSignal.Event -= UpdateSelectionView;
		}

		if (_uiDoubleClickedPlayerEntitySignal != null)
		{
			_uiDoubleClickedPlayerEntitySignal.Event -= OnDoubleClickEntityIcon;
		}

		_selectNextUnitSignal.Event -= OnClickNextUnit;

		base.OnDestroy();
	}

	protected override void Start()
	{
		InstantiateIcons();
		// Applies the selection recorded before the icons existed, so their highlight is correct
		// from the start.
		UpdateSelectionView(_selectedEntity);

		base.Start();
	}
         
	private void InstantiateIcons()
	{
		// Units are created before the core, so the core icon ends up as the last sibling.
		CreatePlayerIcons();
		CreateCoreIcon();
	}

	private void CreateCoreIcon()
	{
		// The core is optional; without one, only unit icons are shown.
		var core = _playerUnitManager.GetPvpPlayerCore(_gameSessionData.PlayerId);
		if (core != null)
		{
			var iconGameObject = _instantiator.InstantiatePrefab(_iconPrefab.gameObject);
			// Passing false for worldPositionStays keeps the prefab's local layout values under
			// the panel.
			iconGameObject.transform.SetParent(transform, false);

			var icon = iconGameObject.GetComponent<UISelectPlayerEntityIcon>();
			icon.Customize(core);
			_icons[icon] = core;
		}
	}

	private void CreatePlayerIcons()
	{
		var playerUnits = _world.GetPlayerUnits();
		for (int i = 0; i < playerUnits.Count; i++)
		{
			var unit = playerUnits[i];

			var iconGameObject = _instantiator.InstantiatePrefab(_iconPrefab.gameObject);
			iconGameObject.transform.SetParent(transform, false);

			var icon = iconGameObject.GetComponent<UISelectPlayerEntityIcon>();
			icon.Customize(unit);
			_icons[icon] = unit;
		}
	}

	private void OnClickEntityIcon(UISelectPlayerEntityIcon icon)
	{
		// The icon must have been created by this panel; an unknown icon makes the dictionary
		// indexer throw KeyNotFoundException.
		var entity = _icons[icon];
		// A single click selects without moving the camera.
		SelectEntityAndRecenter(entity, false);

		SimpleProfiler.Track(Metrics.CharAvatarPress);
	}

	private void OnClickNextUnit(SelectNextUnitSignal.Data data)
	{
		// Only human units that are currently functional take part in cycling; with none, the
		// request is ignored.
		var playerUnits = _playerUnitManager.GetPlayerUnits(unit => unit is HumanUnit && unit.IsFunctional.Value);
		if (playerUnits.Length == 0)
		{
			return;
		}

		int nextUnitIndex = 0;
		if (_selectedEntity != null)
		{
			int selectedPlayerUnitIndex = Array.IndexOf(playerUnits, _selectedEntity);
			// Wraps after the last unit: with three units and the selection at index 2, (2 + 1) %
			// 3 = 0. If the selection is not in the list (the core, or a unit no longer
			// functional), IndexOf returns -1 and cycling restarts at index 0.
			nextUnitIndex = selectedPlayerUnitIndex > -1 ? (selectedPlayerUnitIndex + 1) % playerUnits.Length : 0;
		}

		var nextUnit = playerUnits[nextUnitIndex];
		SelectEntityAndRecenter(nextUnit, data.RecenterOnUnit);

		SimpleProfiler.Track(Metrics.CharNextUnitPress);
	}
	
	/// <summary>
	/// Updates the local highlight first, then fires the selection trigger for the rest of the
	/// game, and fires the camera trigger only when recentering is requested.
	/// </summary>
	private void SelectEntityAndRecenter(GameEntity entity, bool recenter)
	{
		UpdateSelectionView(entity);
		_playerEntitySelectedTrigger.Fire(entity);
		if (recenter)
		{
			_executiveEntityCenterInCameraTrigger.Fire(entity);
		}
	}

	private void OnDoubleClickEntityIcon(UISelectPlayerEntityIcon icon)
	{
		var entity = _icons[icon];
		SelectEntityAndRecenter(entity, true);
	}
	
	private void UpdateSelectionView(GameEntity selectedEntity)
	{
		_selectedEntity = selectedEntity;

		foreach (var pair in _icons)
		{
			var entity = pair.Value;
			var icon = pair.Key;

			// The icon whose entity equals the selection is activated and every other icon is
			// deactivated, so all icons go dark when the selection has no icon here.
			bool isActive = selectedEntity == entity;
			icon.Activate(isActive);
		}

	}

}
