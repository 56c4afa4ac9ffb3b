/*
 * Fixed4X4 version of the composite stat: Value is (base + additive) multiplied by the product of
 * the multiplicators, and it is pushed through a Subject created on the first Subscribe. Unlike
 * the float version, AdjustAdditive and the multiplicator changes publish on every call, even when
 * Value stays the same; only the BaseValue setter checks for a change. The float overloads and the
 * explicit ICompositeProperty.Value let callers use it through the float-based interface, with
 * conversion at that boundary.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Metrics;
using UniRx;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Utils;


namespace Apocalypse.Data {
	public class Fixed4X4CompositeProperty : IObservable<Fixed4X4>, ICompositeProperty {
		private const string NameInProfiler = "CompositeProperty<Fixed4X4>";

		public Fixed4X4 Value => (_baseValue + _additiveValue) * _multiplicatorValue;

		/// <summary>
		/// Callers that hold ICompositeProperty get the result converted with Fixed4X4.ToFloat,
		/// while typed callers get the Fixed4X4 Value.
		/// </summary>
		float ICompositeProperty.Value {
			get { return Fixed4X4.ToFloat (Value); }
		}

		public Fixed4X4 BaseValue {
			get { return _baseValue; }
			set {
				if (_baseValue != value) {
					_baseValue = value;
					PublishValue (Value);
				}
			}
		}

		private readonly List<Fixed4X4> _multiplicators = new List<Fixed4X4>(3);
		private Fixed4X4 _additiveValue;
		private Fixed4X4 _baseValue;
		private Fixed4X4 _multiplicatorValue;
		private Subject<Fixed4X4> _publisher;

		public Fixed4X4CompositeProperty(Fixed4X4 baseValue) {
			_baseValue = baseValue;
			_multiplicatorValue = 1;
		}

        private static readonly MetricsMeta SubscribeMeta = new MetricsMeta(
            "Fixed4X4CompositeProperty",
            new[] { "type", "action" },
            new[] { NameInProfiler, "Subscribe" }
        );

		public IDisposable Subscribe(IObserver<Fixed4X4> observer) {
			if (_publisher == null) {
				_publisher = new Subject<Fixed4X4> ();
			}
			IDisposable disposable = _publisher.ProfiledSubscribe (observer, NameInProfiler);
			// Each new subscriber receives the current Value immediately.
			observer.OnNext (Value);
			return disposable;
		}

		public override string ToString() {
			return string.Format ("[CompositeProperty {0}=({1}+{2})*{3}]", Value, BaseValue, _additiveValue, _multiplicatorValue);
		}

		private void PublishValue(Fixed4X4 value) {
			if (_publisher != null) {
				_publisher.OnNext (value);
			}
		}

		/// <summary>
		/// Publishes unconditionally, so an additive of zero still notifies every subscriber.
		/// </summary>
		public void AdjustAdditive(Fixed4X4 additive) {
			_additiveValue += additive;
			PublishValue (Value);
		}

		public void AddMultiplicator(Fixed4X4 multiplicator) {
			_multiplicators.Add (multiplicator);
			RecalculateMultiplicator ();
		}

		public void RemoveMultiplicator(Fixed4X4 multiplicator) {
			_multiplicators.Remove (multiplicator);
			RecalculateMultiplicator ();
		}

		/// <summary>
		/// Rebuilt in fixed point on each call. An empty list leaves the product at 1, so Value
		/// becomes base + additive.
		/// </summary>
		private void RecalculateMultiplicator() {
			_multiplicatorValue = new Fixed4X4(1f);
			for(int i = 0; i < _multiplicators.Count; i++) {
				_multiplicatorValue *= _multiplicators[i];
			}
			PublishValue (Value);
		}

		/// <summary>
		/// Returns the internal list itself. Editing it does not update _multiplicatorValue or
		/// notify anyone until the next Add or Remove call recomputes the product.
		/// </summary>
		public List<Fixed4X4> GetMultiplicators() {
			return _multiplicators;
		}

		public Fixed4X4 GetMultiplicator() {
			return _multiplicatorValue;
		}

		public Fixed4X4 GetAddititve() {
			return _additiveValue;
		}

		public void AddMultiplicator(float multiplicator) {
			AddMultiplicator (new Fixed4X4 (multiplicator));
		}

		/// <summary>
		/// Wraps the float in new Fixed4X4 and forwards it. The list removes the first entry equal
		/// to that converted value, so the float must convert to the same Fixed4X4 that was added.
		/// </summary>
		public void RemoveMultiplicator(float multiplicator) {
			RemoveMultiplicator (new Fixed4X4 (multiplicator));
		}
	}
}
