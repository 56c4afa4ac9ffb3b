/*
 * Routes Unity's per-frame callbacks through one dispatcher. Each ProfiledMonoBehaviour exposes
 * Update, FixedUpdate and LateUpdate as delegate fields, and in Start it registers itself in
 * static lists. It is added only to the lists whose delegate is non-null at that moment. An
 * aggregator component then walks each list in registration order during its own Unity callbacks,
 * and invokes the delegate of every entry whose component is enabled and active. OnDestroy removes
 * the entries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Apocalypse.View.Profiler
{
	public abstract class ProfiledMonoBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Delegates the aggregator invokes. Assign them before Start runs, because Register checks
		/// for null only once and never rechecks.
		/// </summary>
		protected internal Action Update;
		protected internal Action FixedUpdate;
		protected internal Action LateUpdate;

		private bool _isRegistered;

		/// <summary>
		/// Derived classes overriding Start must call base.Start to be dispatched at all. The flag
		/// stops repeated calls from adding duplicate entries, which would make SingleOrDefault in
		/// Unregister throw.
		/// </summary>
		protected virtual void Start()
		{
			if (!_isRegistered)
			{
				ProfiledMonoBehaviourAggeragtor.Register(this);
				_isRegistered = true;
			}
		}

		/// <summary>
		/// Derived overrides must call this, or the static lists keep a reference to the destroyed
		/// component.
		/// </summary>
		protected virtual void OnDestroy()
		{
			ProfiledMonoBehaviourAggeragtor.Unregister(this);
		}
	}

	public sealed class ProfiledMonoBehaviourAggeragtor : MonoBehaviour
	{
		/// <summary>
		/// Static, so every aggregator instance and every ProfiledMonoBehaviour share these lists;
		/// entries run in the order they were registered.
		/// </summary>
		private static readonly List<ProfiledMonobehaviourContext> Updates = new List<ProfiledMonobehaviourContext>();
		private static readonly List<ProfiledMonobehaviourContext> FixedUpdates = new List<ProfiledMonobehaviourContext>();
		private static readonly List<ProfiledMonobehaviourContext> LateUpdates = new List<ProfiledMonobehaviourContext>();


		/// <summary>
		/// One list entry pairing a component with its runtime type name, taken from GetType().Name
		/// at registration.
		/// </summary>
		private struct ProfiledMonobehaviourContext
		{
			public string TypeName;
			public ProfiledMonoBehaviour Monobehaviour;
		}

		/// <summary>
		/// A disabled component or inactive GameObject is skipped but stays listed, so it resumes
		/// once re-enabled. Update and LateUpdate below use the same check.
		/// </summary>
		private void FixedUpdate()
		{
			for (int i = 0; i < FixedUpdates.Count; i++) {

				var context = FixedUpdates[i];
				var monobehaviour = context.Monobehaviour;

				if (monobehaviour.enabled && monobehaviour.gameObject.activeInHierarchy) {
					monobehaviour.FixedUpdate();
				}
			}
		}
		private void Update()
		{
			for (int i = 0; i < Updates.Count; i++)
			{
				var context = Updates[i];
				var monobehaviour = context.Monobehaviour;

				if (monobehaviour.enabled && monobehaviour.gameObject.activeInHierarchy) {
					monobehaviour.Update();
				}
			}
		}

		private void LateUpdate()
		{
			for (int i = 0; i < LateUpdates.Count; i++) {

				var context = LateUpdates[i];
				var monobehaviour = context.Monobehaviour;

				if (monobehaviour.enabled && monobehaviour.gameObject.activeInHierarchy) {
					monobehaviour.LateUpdate();
				}
			}
		}


		/// <summary>
		/// Adds one entry to each list whose delegate is set, so a component with only Update
		/// assigned appears in Updates alone.
		/// </summary>
		public static void Register(ProfiledMonoBehaviour monoBehaviour)
		{
			var typeName = monoBehaviour.GetType().Name;
			if (monoBehaviour.Update != null) {
				Updates.Add(new ProfiledMonobehaviourContext()
				{
					TypeName = typeName,
					Monobehaviour = monoBehaviour
				});
			}
			if (monoBehaviour.FixedUpdate != null) {
				FixedUpdates.Add(new ProfiledMonobehaviourContext()
				{
					TypeName = typeName,
					Monobehaviour = monoBehaviour
				});
			}
			if (monoBehaviour.LateUpdate != null) {
				LateUpdates.Add(new ProfiledMonobehaviourContext()
				{
					TypeName = typeName,
					Monobehaviour = monoBehaviour
				});
			}
		}

		/// <summary>
		/// default(ProfiledMonobehaviourContext) has a null Monobehaviour, so any real match
		/// differs from it. When no entry is found, nothing is removed, and Remove matches the
		/// struct by value.
		/// </summary>
		public static void Unregister(ProfiledMonoBehaviour monoBehaviour)
		{
			var foundInUpdate = Updates.SingleOrDefault(x => x.Monobehaviour == monoBehaviour);
			if (!foundInUpdate.Equals(default(ProfiledMonobehaviourContext))) {
				Updates.Remove(foundInUpdate);
			}

			var foundInFixedUpdate = FixedUpdates.SingleOrDefault(x => x.Monobehaviour == monoBehaviour);
			if (!foundInFixedUpdate.Equals(default(ProfiledMonobehaviourContext))) {
				FixedUpdates.Remove(foundInFixedUpdate);
			}

			var foundInLateUpdate = LateUpdates.SingleOrDefault(x => x.Monobehaviour == monoBehaviour);
			if (!foundInLateUpdate.Equals(default(ProfiledMonobehaviourContext))) {
				LateUpdates.Remove(foundInLateUpdate);
			}
		}
	}
}
