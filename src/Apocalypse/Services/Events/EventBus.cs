/*
 * Collects events, drops those out of range of player units, duplicated, or at points observers
 * can see, and clusters the rest into EventGroups. A signal fires for each new group. Every 0.5 s
 * expired groups and their events are removed and the observer list is refreshed. Every 3 frames
 * the cached player units are re-read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Metrics;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using UniRx;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Services.Events
{
	public class EventBus : IDisposable
	{
		private const string MetricsName = "EventBus";
		private static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory(MetricsName, "method");

		private readonly List<EventGroup> _eventGroups = new List<EventGroup>();
		private readonly List<IEvent> _events = new List<IEvent>();
		private readonly GameSettings _gameSettings;

		private readonly FovObserverCollection _observerCollection;
		private readonly NavModel _navModel;
		private readonly EventCreatedSignal.Trigger _onEventCreatedTrigger;
		private readonly GameTime _time;
		private readonly World _world;
		/// <summary>
		/// Stays null until the first UpdateGroups tick sets it.
		/// </summary>
		private List<FovObserverCollection.Observer> _observers;

		private List<Unit> _cachedPlayerUnits;

		private readonly CompositeDisposable _disposables = new CompositeDisposable();

		[Inject]
		public EventBus(World world, GameSettings settings, GameTime time, EventCreatedSignal.Trigger onEventCreatedTrigger,
			NavModel navModel, FovObserverCollection observerCollection)
		{
			_gameSettings = settings;
			_world = world;
			_time = time;
			_onEventCreatedTrigger = onEventCreatedTrigger;
			_navModel = navModel;
			_observerCollection = observerCollection;

			var observable = Observable.Interval(TimeSpan.FromSeconds(0.5f));
		    observable.ObserveOnUpdate().ProfiledSubscribe(UpdateGroups, "EventBus.UpdateGroups").AddTo(_disposables);
			Observable.IntervalFrame(3).ProfiledSubscribe(_ =>
			                                              {
				                                              _cachedPlayerUnits = _world.GetPlayerUnits();
			                                              }, "EventBus.UpdatePlayerUnits").AddTo(_disposables);

			// Filled once here so ValidateEventRange has units before the first 3-frame refresh.
			_cachedPlayerUnits = _world.GetPlayerUnits();
		}

		public void Dispose()
		{
			_events.Clear();
			_eventGroups.Clear();
			_disposables.Clear();
			_cachedPlayerUnits.Clear();
		}

		private void UpdateGroups(long time)
		{
			if (DebugData.DisableEventBus)
			{
				return;
			}
			// ToList materialises the expired groups before removal, because DestroyEventGroup
			// changes _eventGroups and removing during the lazy Where enumeration would throw.
			var destroyable = CheckExpiredGroups(_eventGroups, _time.PlayTime).ToList();
			destroyable.ForEach(DestroyEventGroup);
			_observers = _observerCollection.GetObserversForPlayer();
		}

		private IEnumerable<EventGroup> CheckExpiredGroups(IEnumerable<EventGroup> groups, float currentTime)
		{
			return groups.Where(group => group.IsExpired(currentTime));
		}

		private void DestroyEventGroup(EventGroup eventGroup)
		{
			// Removing the group's events from _events lets EventExists accept the same source and
			// id again after the group expires.
			foreach (var eventObject in eventGroup.Events)
			{
				_events.Remove(eventObject);
			}
			_eventGroups.Remove(eventGroup);
		}

		private EventGroup CreateEventGroup(IEvent eventData, float creationTime)
		{
			var group = new EventGroup(eventData, creationTime, _gameSettings.EventCheckInterval, _gameSettings.EventCollapseRadius);
			_eventGroups.Add(group);
			_onEventCreatedTrigger.Fire(group);
			return group;
		}

		public void SendEvent(IEvent eventObject)
		{
			if (DebugData.DisableEventBus)
			{
				return;
			}

			if (!ValidateEventRange(eventObject))
			{
				return;
			}

			if (EventExists(eventObject))
			{
				return;
			}

			// Events at a point observers can see are dropped unless the FOV debug setting is on;
			// only events passing range, duplicate and visibility checks are stored.
			if (!_gameSettings.DebugDisableEventFov && _navModel.IsPointVisibleToObservers(eventObject.Position, _observers))
			{
				return;
			}

			_events.Add(eventObject);

			// With clustering disabled every event gets its own group; otherwise a new group is
			// made only when no existing group consumes it.
			if (_gameSettings.DebugDisableEventClustering || !AssignEventToGroup(eventObject))
			{
				CreateEventGroup(eventObject, _time.PlayTime);
			}
		}

		private bool AssignEventToGroup(IEvent eventObject)
		{
			if (_eventGroups.Count == 0)
			{
				return false;
			}
			// Exists stops at the first group that consumes the event, so it joins at most one
			// group, the first match in list order.
			if (_eventGroups.Exists(group => group.ConsumeEvent(eventObject, _time.PlayTime)))
			{
				return true;
			}

			return false;
		}

		private bool ValidateEventRange(IEvent eventObject)
		{
		    // Accepts the event if any functional cached player unit lies within the event's
		    // Radius of its position; an empty cache rejects every event.
		    for (int index = 0; index < _cachedPlayerUnits.Count; index++)
		    {
                Unit unit = _cachedPlayerUnits[index];
                if (unit.IsFunctional.Value && WorldPosition.IsInRange(unit.Position.Value, eventObject.Position, eventObject.Radius))
                {
                    return true;
                }
            }

            return false;
		}

		private bool EventExists(IEvent eventObject)
		{
			// Duplicates are matched on Source together with Id, so one source can have several
			// stored events with different ids.
			return _events.Exists(evt => evt.Source == eventObject.Source && evt.Id == eventObject.Id);
		}
	}
}
