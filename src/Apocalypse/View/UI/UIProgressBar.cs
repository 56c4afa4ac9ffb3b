/*
 * A 0–1 slider that follows a reactive float, either directly as a progress value or as health
 * divided by a maximum. At most one property is tracked at a time, because each TrackProperty call
 * and Hide dispose the previous subscription.
 */
namespace Apocalypse.View.UI
{
	using System;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using Utils;
	using Zenject;

	[RequireComponent(typeof(Slider))]
	public class UIProgressBar : UIDynamicObject
	{
		private Slider _sliderRef;

		private IDisposable _trackedProperty;

		/// <summary>
		/// Zenject factory for creating bars through the container.
		/// </summary>
		public class Factory : Factory<UIProgressBar>
		{
		}

		protected Slider SliderRef
		{
			// Lazily caches the required Slider, so it can be used even before Awake.
			get { return _sliderRef ?? (_sliderRef = GetComponent<Slider>()); }
		}

		protected void Awake()
		{
			// Fixes the range to 0–1 so every tracked value is a fraction.
			SliderRef.minValue = 0.0f;
			SliderRef.maxValue = 1.0f;
		}

		public void TrackProperty(IReactiveProperty<float> progressProperty)
		{
			SliderRef.value = Mathf.Clamp01(progressProperty.Value);
			if (_trackedProperty != null)
			{
				_trackedProperty.Dispose();
			}
			_trackedProperty = progressProperty.ObserveOnUpdate().ProfiledSubscribe(progress => { SliderRef.value = progress; }, "UIProgressBar.progressProperty");
		}

		public void TrackProperty(IReactiveProperty<float> healthProperty, float maxHealth)
		{
			// Health is shown as a clamped fraction of maxHealth: 30 of 120 gives 0.25, and 150 of
			// 120 gives 1.
			SliderRef.value = Mathf.Clamp01(healthProperty.Value / maxHealth);
			if (_trackedProperty != null)
			{
				_trackedProperty.Dispose();
			}
			_trackedProperty = healthProperty.ObserveOnUpdate().ProfiledSubscribe(health => { SliderRef.value = Mathf.Clamp01(health / maxHealth); }, "UIProgressBar.healthProperty");
		}

		public Color Color
		{
			get { return _sliderRef.image.color; }
			set { _sliderRef.image.color = value; }
		}

		public override void Hide()
		{
			base.Hide();

			if (_trackedProperty != null)
			{
				_trackedProperty.Dispose();
			}
			// Nulling the reference lets Hide and later TrackProperty calls run without disposing
			// the same subscription again.
			_trackedProperty = null;
		}
	}
}
