/*
 * Computes a float stat as (base + additive) multiplied by the product of the multiplicators, and
 * pushes the result to observers. Each mutator updates its own part and publishes only when the
 * computed Value changes; the BaseValue setter instead checks whether the base itself changed. The
 * Subject is created on the first Subscribe, so changes made before any subscriber exists are not
 * queued, and each new subscriber is sent the current Value at once.
 */
using System;
using System.Collections.Generic;
using UniRx;
using Apocalypse.NetClient.Metrics;
using Apocalypse.Utils;

namespace Apocalypse.Data {
	public class CompositeProperty : IObservable<float>, ICompositeProperty {
		private const string NameInProfiler = "CompositeProperty<float>";
        private static readonly MetricsMeta SubscribeMeta = new MetricsMeta(
            "CompositeProperty",
            new [] {"type", "action"},
            new [] {NameInProfiler, "Subscribe"}
        );

		public float Value {
			// Example: base 10, additive 2 and multiplicators 0.5 and 3 give (10 + 2) * 1.5 = 18.
			get { return (_baseValue + _additiveValue)* _multiplicatorValue; }
		}

		public float BaseValue {
			get { return _baseValue; }
			set { {
					if (_baseValue != value) {
						_baseValue = value;
						PublishValue (Value);
					}
				}
			}
        }

		private readonly List<float> _multiplicators = new List<float>(3);
		private float _additiveValue;
		private float _baseValue;
		private float _multiplicatorValue;
		private Subject<float> _publisher;

		public CompositeProperty(float baseValue) {
			_baseValue = baseValue;
			_multiplicatorValue = 1f;
			_additiveValue = 0f;
		}
		
		public void AddMultiplicator(float multiplicator) {
			_multiplicators.Add (multiplicator);
			RecalculateMultiplicator ();
		}

		/// <summary>
		/// List.Remove drops only the first exactly equal entry. If nothing matches, the product is
		/// unchanged and nothing is published.
		/// </summary>
		public void RemoveMultiplicator(float multiplicator) {
			_multiplicators.Remove (multiplicator);
			RecalculateMultiplicator ();
		}

		public void AdjustAdditive(float additive) {
			float oldValue = Value;
			_additiveValue += additive;
			float newValue = Value;
			// Exact float comparison, so an additive of 0 publishes nothing.
			if (newValue != oldValue) {
				PublishValue (Value);
			}
		}

		public IDisposable Subscribe(IObserver<float> observer) {
			if (_publisher == null) {
				_publisher = new Subject<float> ();
			}
			IDisposable disposable = _publisher.ProfiledSubscribe (observer, NameInProfiler);
			observer.OnNext (Value);
			return disposable;
		}
		/// <summary>
		/// The product is rebuilt from scratch on each call, so removing a multiplicator of 0 still
		/// works. An empty list gives 1.
		/// </summary>
		private void RecalculateMultiplicator() {
			float oldValue = Value;
			_multiplicatorValue = 1;
			for (int i = 0; i < _multiplicators.Count; i++) {
				float multiplicator = _multiplicators [i];
				_multiplicatorValue *= multiplicator;
			}
			float newValue = Value;
			if (newValue != oldValue) {
				PublishValue (newValue);
			}
		}

		private void PublishValue(float value) {
			if (_publisher != null) {
				_publisher.OnNext (value);
			}
		}

		public override string ToString() {
			return string.Format ("[CompositeProperty {0}=({1}+{2})*{3}]", Value, BaseValue, _additiveValue, _multiplicatorValue);
		}
	}
}
