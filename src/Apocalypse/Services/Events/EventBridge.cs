/*
 * Turns changes in the world model into game events. It watches human units being added and
 * removed, each unit's position, hit points, active skills and weapon, and the destroyable
 * obstacles on level pages. Each change goes to SendEventById, which asks the EventRepository for
 * an event built from an id, a source and a position, and passes any result to the EventBus.
 * Subscriptions are grouped per unit, page or obstacle in KeyedDisposables, so removing one
 * disposes only its own bindings. The world-level collection subscriptions live in _disposables,
 * and Dispose releases all of them.
 */
using System;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Metrics;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using Assets.Scripts.Data;
using UniRx;

namespace Apocalypse.Services.Events
{
	public class EventBridge : IDisposable
	{
		private const string MetricsName = "EventBridge";
		private static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory(MetricsName, "method");

		private readonly EventBus _eventBus;
		private readonly EventRepository _eventRepository;

		/// <summary>
		/// Per-unit subscription groups: OnUnitAdded, AddSkill and AddWeapon all add to the group
		/// read through _humans[unit], and OnUnitRemoved disposes it as a whole.
		/// </summary>
		private readonly KeyedDisposables<HumanUnit> _humans = new KeyedDisposables<HumanUnit>(5);
		/// <summary>
		/// Filled by AddDestroyableObject and emptied per key by RemoveReactiveObstacle, which runs
		/// for each obstacle removed from a page or left on a removed page.
		/// </summary>
		private readonly KeyedDisposables<IDestroyableGeometry> _obstacles = new KeyedDisposables<IDestroyableGeometry>(5);
		private readonly KeyedDisposables<Page> _pages = new KeyedDisposables<Page>(5);

		private readonly CompositeDisposable _disposables = new CompositeDisposable();

		public EventBridge(EventRepository eventRepository, EventBus eventBus, World world)
		{
			if (_eventRepository != null)
			{
				return;
			}
			_eventRepository = eventRepository;
			_eventBus = eventBus;

			AddUnits(world);
			AddDestroyable(world);
		}

		private void AddUnits(World world)
		{
			world.HumanUnits.ObserveAdd().ProfiledSubscribe(evt => OnUnitAdded(evt.Value), "EventBridge.AddHuman").AddTo(_disposables);
			world.HumanUnits.ObserveRemove().ProfiledSubscribe(evt => OnUnitRemoved(evt.Value), "EventBridge.RemoveHuman").AddTo(_disposables);
		}

		private void AddDestroyable(World world)
		{
			world.Level.Pages.ObserveAdd().ProfiledSubscribe(evt => OnPageAdded(evt.Value), "EventBridge.AddPage").AddTo(_disposables);
			world.Level.Pages.ObserveRemove().ProfiledSubscribe(evt => OnPageRemoved(evt.Value), "EventBridge.RemovePage").AddTo(_disposables);

			// Pages already on the level are bound here, after the add subscription, so pages
			// present at construction also get obstacle bindings.
			foreach (var page in world.Level.Pages)
			{
				OnPageAdded(page);
			}
		}

		private void OnUnitAdded(HumanUnit unit)
		{
			var unitDisposables = _humans[unit];

			// Skip(1) drops the current value the reactive property emits on subscribe. Throttle
			// sends only after 0.1 s with no further change: moves at 0.00, 0.05 and 0.08 s give
			// one event at about 0.18 s. The position is read when the event is sent. Visibility
			// is checked when each change happens.
			unit.Position.Skip(1)
				.Where(position => !unit.IsVisibleForLocalPlayer.Value)
				.Throttle(TimeSpan.FromSeconds(0.1f))
				.ProfiledSubscribe(position => SendEventById(unit.OnMoveEventId, unit, unit.Position.Value), "EventBridge.unit.Position")
				.AddTo(unitDisposables);

			// Same pattern as position, but keyed to OnHitEventId; the hit-point value itself is
			// not used, only the unit's position when the event is sent.
			unit.HitPoints.Skip(1)
				.Where(_ => !unit.IsVisibleForLocalPlayer.Value)
				.Throttle(TimeSpan.FromSeconds(0.1f))
				.ProfiledSubscribe(hpLeft => SendEventById(unit.OnHitEventId, unit, unit.Position.Value), "EventBridge.unit.HitPoints")
				.AddTo(unitDisposables);

			foreach (var skill in unit.ActiveSkills)
			{
				AddSkill(skill, unit);
			}

			// The current weapon is bound now and later replacements through the Skip(1)
			// subscription below; a null weapon binds nothing.
			var weapon = unit.Weapon.Value;
			if (weapon != null)
			{
				AddWeapon(unit, weapon);
			}
			unit.Weapon.Skip(1)
				.ProfiledSubscribe(newWeapon =>
								   {
									   if (newWeapon != null)
									   {
										   AddWeapon(unit, newWeapon);
									   }
								   }, "EventBridge.unit.Weapon")
				.AddTo(unitDisposables);
		}

		private void AddSkill(UnitSkill skill, HumanUnit unit)
		{
			var unitDisposables = _humans[unit];

			skill.OnApply.ObserveOnUpdate()
				.ProfiledSubscribe(effectData =>
				                   {
					                   // An effect with no target sends the skill's source event
					                   // at the effect position, and only while the caster is
					                   // hidden. An effect with a target sends the target event
					                   // with the target as source, whatever the caster's
					                   // visibility.
					                   if (effectData.Target == null)
					                   {
						                   if (!unit.IsVisibleForLocalPlayer.Value)
						                   {
							                   SendEventById(skill.SourceEventId, skill, effectData.Position);
						                   }
						                   return;
					                   }

									   SendEventById(skill.TargetEventId, effectData.Target, effectData.TargetPosition);
				                   }, "EventBridge.skill.OnApply")
				.AddTo(unitDisposables);
		}

		private void AddWeapon(HumanUnit unit, Weapon weapon)
		{
			var unitDisposables = _humans[unit];
			// TakeUntil on the next Weapon change ends this weapon's streams once it is swapped
			// out. Skip(1) is needed because Weapon emits its current value on subscribe, which
			// would end the stream at once.
			weapon.OnAttack
			      .TakeUntil(unit.Weapon.Skip(1))
			      .ObserveOnUpdate()
			      .Where(_ => !unit.IsVisibleForLocalPlayer.Value)
			      .ProfiledSubscribe(target =>
			                         {
				                         SendEventById(weapon.OnShootEventId, weapon, unit.Position.Value);
			                         }, "EventBridge.AddWeapon.OnAttack")
			      .AddTo(unitDisposables);
			// Null reload ticks are filtered out, so only ticks carrying a value produce a reload
			// event.
			weapon.StartReloadWeaponTick
			      .Where(reloadTime => reloadTime != null)
			      .TakeUntil(unit.Weapon.Skip(1))
			      .ObserveOnUpdate()
			      .Where(_ => !unit.IsVisibleForLocalPlayer.Value)
			      .ProfiledSubscribe(reloadTime =>
			                         {
				                         SendEventById(weapon.OnReloadEventId, weapon, unit.Position.Value);
			                         }, "EventBridge.AddWeapon.StartReloadWeaponTick")
			      .AddTo(unitDisposables);
		}

		private void OnUnitRemoved(HumanUnit unit)
		{
			_humans.Dispose(unit);
		}

		private void OnPageAdded(Page page)
		{
			// Obstacles already on the page are bound first. Add and remove are then observed, and
			// those bindings are stored under the page in _pages.
			for (var index = 0; index < page.Obstacles.Count; index++)
			{
				var obstacleData = page.Obstacles[index];
				if (obstacleData.Destroyable != null)
				{
					AddDestroyableObject(obstacleData.Destroyable);
				}
			}

			var pageBinds = new CompositeDisposable();
			page.Obstacles.ObserveAdd()
				.Where(evt => evt.Value.Destroyable != null)
				.ProfiledSubscribe(evt => AddDestroyableObject(evt.Value.Destroyable), "EventBridge.OnPageAdded.OnAddObstacle")
				.AddTo(pageBinds);
			page.Obstacles.ObserveRemove()
				.Where(evt => evt.Value.Destroyable != null)
				.ProfiledSubscribe(evt => RemoveReactiveObstacle(evt.Value.Destroyable), "EventBridge.OnPageAdded.OnRemoveObstacle")
				.AddTo(pageBinds);
			_pages[page] = pageBinds;
		}

		private void OnPageRemoved(Page page)
		{
			// The page's add and remove subscriptions are disposed first, then each destroyable
			// obstacle still listed on the page is unbound.
			_pages.Dispose(page);

			for (var index = 0; index < page.Obstacles.Count; index++)
			{
				var obstacleData = page.Obstacles[index];
				if (obstacleData.Destroyable != null)
				{
					RemoveReactiveObstacle(obstacleData.Destroyable);
				}
			}
		}

		private void AddDestroyableObject(IDestroyableGeometry destroyable)
		{
			// Obstacles without a Health property are not tracked and get no entry in _obstacles.
			if (destroyable.Health == null)
			{
				return;
			}

			var obstacleDisposables = new CompositeDisposable();
			// Health above zero sends the damaged event, anything else the destroyed event. For
			// example, 100 to 40 is damaged and 40 to 0 is destroyed, each placed at
			// CenterPosition.
			destroyable.Health
				.Skip(1)
				.ObserveOnUpdate()
				.ProfiledSubscribe(health => SendEventById(health > 0 ? destroyable.OnDamagedEventId : destroyable.OnDestroyedEventId,
					                                       destroyable, destroyable.CenterPosition), "EventBridge.AddDestroyableObject.destroyable.Health")
				.AddTo(obstacleDisposables);

			_obstacles[destroyable] = obstacleDisposables;
		}

		private void RemoveReactiveObstacle(IDestroyableGeometry obstacle)
		{
			_obstacles.Dispose(obstacle);
		}

		/// <summary>
		/// Returns true when the debug switch is off and the repository built an event. True does
		/// not mean the bus kept it, because SendEvent applies its own filters and returns nothing.
		/// </summary>
		public bool SendEventById(string eventId, IConfigurabeModelContract source, WorldPosition position)
		{
			if (View.Entity.DebugData.DisableEventBus)
			{
				return false;
			}
			var result = false;
			var eventObject = _eventRepository.GetById(eventId, source, position);
			if (eventObject != null)
			{
				_eventBus.SendEvent(eventObject);
				result = true;
			}

			return result;
		}

		public void Dispose()
		{
			_disposables.Clear();
			_humans.Dispose();
			_pages.Dispose();
			_obstacles.Dispose();
		}
	}
}
