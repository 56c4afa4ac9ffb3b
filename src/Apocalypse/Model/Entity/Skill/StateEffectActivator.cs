/*
 * Tracks stacked property effects for each entity and property pair, so that only the effect last
 * in priority order is applied at a time. When an effect is added or removed and the last effect
 * changes, the old one is cancelled before the new one is applied. Removing the final effect for a
 * pair cancels it and forgets the pair.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model.Entity.Skill;

namespace Apocalypse.Model.Entity.Skill {
	public class StateEffectActivator {
		/// <summary>
		/// Each list is kept with its last element as the one applied; the other entries wait their
		/// turn.
		/// </summary>
		private readonly Dictionary<Key, List<PropertyModificator>> _activeEffects = new Dictionary<Key, List<PropertyModificator>>();

		public void ActivateEffect(StateEffectStorage.Data data) {
			Key key = GetKey(data);
			if (_activeEffects.ContainsKey(key)) {
				List<PropertyModificator> effects = _activeEffects[key];
				// The previous last effect is taken before the list is re-sorted, so a change can
				// be detected afterwards.
				PropertyModificator latestEffect = effects[effects.Count - 1];
				effects.Add(data.Effect);
				// OrderBy sorts ascending and keeps ties in order, so the highest priority ends up
				// last, and an effect equal to the current top that arrives later takes over. For
				// example, existing priorities 1 and 5 plus a new 5 put the new effect last,
				// cancelling the old 5 and applying the new one.
				effects = effects.OrderBy(x => x.Priority).ToList();
				_activeEffects[key] = effects;
				PropertyModificator newLatestEffect = effects[effects.Count - 1];
				if (latestEffect != newLatestEffect) {
					latestEffect.Cancel();
					newLatestEffect.Apply();
				}
			} else {
				_activeEffects[key] = new List<PropertyModificator> { data.Effect };
				data.Effect.Apply();
			}
		}

		/// <summary>
		/// The pair must already be active, because the dictionary indexer throws for an unknown
		/// key. Removing an effect that is not the last one leaves the applied effect as it is.
		/// </summary>
		public void DeactivateEffect(StateEffectStorage.Data data) {
			Key key = GetKey(data);
			List<PropertyModificator> effects = _activeEffects[key];
			PropertyModificator latestEffect = effects[effects.Count - 1];
			effects.Remove(data.Effect);
			if (effects.Count > 0) {
				PropertyModificator newLatestEffect = effects[effects.Count - 1];
				if (latestEffect != newLatestEffect) {
					latestEffect.Cancel();
					newLatestEffect.Apply();
				}
			} else {
				_activeEffects.Remove(key);
				latestEffect.Cancel();
			}
		}

		static Key GetKey(StateEffectStorage.Data effect) {
			return new Key {
				Entity = effect.Entity,
				Property = effect.Effect.Property
			};
		}

		/// <summary>
		/// The struct's default value equality makes two keys match when both their entity and
		/// property are equal.
		/// </summary>
		struct Key {
			public GameEntity Entity;
			public AffectedProperty Property;
		}

	}
}
