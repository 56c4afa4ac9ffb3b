/*
 * Keeps a list of property modifications applied to game entities and announces additions and
 * removals through two injected signal triggers. A record is created and announced by
 * AddStateEffect, can be flagged by MarkToDeactivateAll, and leaves the list only through
 * RemoveFromStorage. Flagging by itself removes nothing and fires no signal.
 */
using System.Collections.Generic;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Model.Entity.Skill
{
	public class StateEffectStorage
	{
		public class Data
			{
				public override string ToString()
				{
					return string.Format("Entity: {0}, Effect: {1}, EffectTime: {2}, EndTime: {3}",
						Entity, Effect, EffectTime, EndTime);
				}

				public GameEntity Entity { get; set; }
				public PropertyModificator Effect { get; set; }
				public float EffectTime { get; set; }
				/// <summary>
				/// Never assigned in this class, so records created by AddStateEffect start with
				/// null here.
				/// </summary>
				public long? EndTime { get; set; }
				public string[] PostEffects { get; set; }
				/// <summary>
				/// Set only by MarkToDeactivateAll; the record stays in the list until
				/// RemoveFromStorage is called for it.
				/// </summary>
				public bool IsToDeactivate { get; set; }
			}

		/// <summary>
		/// GetEffects hands this same list out, so callers see and can change the live storage.
		/// </summary>
		private readonly List<Data> _storage;
		private readonly EntityStateEffectAddedSignal.Trigger _stateEffectAddedTrigger;
		private readonly EntityStateEffectRemovedSignal.Trigger _stateEffectRemovedTrigger;

		[Inject]
		public StateEffectStorage(
			EntityStateEffectAddedSignal.Trigger stateEffectAddedTrigger,
			EntityStateEffectRemovedSignal.Trigger stateEffectRemovedTrigger)
		{
			_stateEffectAddedTrigger = stateEffectAddedTrigger;
			_stateEffectRemovedTrigger = stateEffectRemovedTrigger;
			_storage = new List<Data>();
		}

		public void AddStateEffect(GameEntity entity, PropertyModificator effect, float effectTime, string[] postEffectIds)
		{
			var stateEffectData = new Data
				{
					Entity = entity,
					Effect = effect,
					EffectTime = effectTime,
					PostEffects = postEffectIds
				};
			_storage.Add(stateEffectData);
			// The signal fires after the record is in the list, so listeners that read GetEffects
			// already find it.
			_stateEffectAddedTrigger.Fire(stateEffectData);
		}

		public List<Data> GetEffects()
		{
			return _storage;
		}

		/// <summary>
		/// Flags every record whose entity and affected property both match, including records
		/// already flagged.
		/// </summary>
		public void MarkToDeactivateAll(GameEntity entity, AffectedProperty affectedProperty)
		{
			for (var i = 0; i < _storage.Count; i++)
			{
				var data = _storage[i];
				if (data.Entity == entity && data.Effect.Property == affectedProperty)
				{
					data.IsToDeactivate = true;
				}
			}
		}

		public void RemoveFromStorage(Data data)
		{
			// Data does not override Equals, so Remove matches the exact instance by reference and
			// drops only its first occurrence.
			_storage.Remove(data);
			_stateEffectRemovedTrigger.Fire(data);
		}
	}
}
