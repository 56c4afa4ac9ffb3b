/*
 * A cluster of nearby events. It accepts new events for consumeTime seconds after creation if they
 * fall within consumeRadius of its current centre. Its position is the plain average of its
 * events, and it expires at creation time plus its longest event duration.
 */
using System.Collections.Generic;
using Apocalypse.Model;
using UniRx;
using UnityEngine;

namespace Apocalypse.Services.Events
{
	public class EventGroup
	{
		private readonly float _consumeRadius;
		private readonly float _creationTime;

		private readonly float _maxConsumeTime;

		public readonly List<IEvent> Events;
		public readonly ReactiveProperty<float> Lifetime;
		public readonly ReactiveProperty<WorldPosition> Position;

		private float Deathtime
		{
			get { return _creationTime + Lifetime.Value; }
		}

		public EventGroup(IEvent sourceEvent, float creationTime, float consumeTime, float consumeRadius)
		{
			Events = new List<IEvent> {sourceEvent};
			Position = new ReactiveProperty<WorldPosition>(sourceEvent.Position);
			Lifetime = new FloatReactiveProperty(sourceEvent.Duration);
			_maxConsumeTime = creationTime + consumeTime;
			_consumeRadius = consumeRadius;
			_creationTime = creationTime;
		}

		public bool ConsumeEvent(IEvent eventObject, float currentTime)
		{
			if (currentTime > _maxConsumeTime)
			{
				return false;
			}
			if (!WorldPosition.IsInRange(eventObject.Position, Position.Value, _consumeRadius))
			{
				return false;
			}
			Events.Add(eventObject);
			// The centre is a plain mean and moves with each event: events at (0,0) and (4,0) give
			// (2,0), and adding (2,6) gives (2,2).
			Position.Value = GetWeightedPosition(Events);
			// Lifetime counts from creation: created at t=10 with duration 5, then joined at t=12
			// by an event of duration 8, the group expires at 18.
			Lifetime.Value = Mathf.Max(Lifetime.Value, eventObject.Duration);
			return true;
		}

		private WorldPosition GetWeightedPosition(List<IEvent> events)
		{
			var center = WorldPosition.Zero;
			events.ForEach(eventData =>
			               {
				               center += eventData.Position;
			               });
			center = center / events.Count;
			return center;
		}

		public bool IsExpired(float time)
		{
			return time >= Deathtime;
		}
	}
}
