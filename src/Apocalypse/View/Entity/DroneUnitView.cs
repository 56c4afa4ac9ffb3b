/*
 * Drone view over a RobotUnit. After the base setup, Init loads the skin, plays a scripted rise,
 * binds visibility and the light's state and radius to the entity, and decides whether the light
 * renders for the local observer. It also arms a fall that destroys the object once the drone
 * stops functioning. Rise and fall use unscaled time, so time scale does not affect them.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Apocalypse.Utils;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
	public class DroneUnitView : BaseUnitView<RobotUnit>, IDisposable
	{
		private const string _isRisingAnimatorParam = "IsRising";
		[SerializeField]
		private DynamicLight _light;

		[SerializeField]
		private float _timeToRecoverFromRising;

		[SerializeField]
		private float _timeToFall;

		[SerializeField]
		private float _distanceBeforeEarthToFall;

	    private bool _isObserver;
	    private GameSettings _gameSettings;

	    public void Dispose()
	    {
		    _resourceSkinLoader.FreeSkin(_skin);

			var unitSkin = _skin.GetComponent<HumanUnitSkin>();

			if (unitSkin != null)
				_resourceSkinLoader.FreeSkin(unitSkin);
	    }

	    public override void Select()
        {
            //Do nothing
        }

		[Inject]
        private void Construct(GameSettings gameSettings)
		{
			_gameSettings = gameSettings;
		}

		public override void Init(RobotUnit state)
		{
	        base.Init(state);
			_skin = _resourceSkinLoader.LoadSkin(state, transform);

			var animator = _skin.transform.GetComponentInChildren<Animator>(true);
			AnimateRising(animator);

			Entity.IsVisibleForLocalPlayer.ObserveOnUpdate().ProfiledSubscribe(x => UpdateVisibilty(x, true), "DroneUnitView.IsVisibleForLocalPlayer").AddTo(_disposables);
			Entity.IsFunctional.ProfiledSubscribe(x => _light.gameObject.SetActive(x), "DroneUnitView.IsFunctional").AddTo(_disposables);
			Entity.VisibleRange.ProfiledSubscribe(x => _light.LightRadius = x, "DroneUnitView.VisibleRange").AddTo(_disposables);

			// With alliance areas shown, any SimpleFriendlyHuman drone counts as observed.
			// Otherwise only the player's own drones do.
			_isObserver = _session.IsToShowAlianceVisibleArea
                ? _unitAlianceManager.GetAliance(Entity) == Aliance.SimpleFriendlyHuman
                : _playerUnitManager.IsPlayerEntity(Entity);
			_light.EnableRendering(_isObserver);

			CustomizeAnimateFalling();
		}

		private void AnimateRising(Animator animator)
		{
			var startTime = Time.unscaledTime;
			// Rise duration in seconds is ticks times tick time, and speed is height over that.
			// For example, 20 ticks at 0.05 s gives 1 s, and a height of 3 gives 3 units per
			// second.
			var riseTime = _gameSettings.DroneRiseTicks * _gameTime.ConstantTickTime;
			var riseSpeed = _gameSettings.DroneRiseHeight / riseTime;

			Observable.EveryUpdate()
				.SkipWhile(_ => !animator.isInitialized)
				.TakeWhile(x => Time.unscaledTime <= startTime + riseTime)
				.ProfiledSubscribe(x => {
					_skin.transform.position += Vector3.up * Time.unscaledDeltaTime * riseSpeed;

					// IsRising drops _timeToRecoverFromRising seconds before the end, giving the
					// animator time to leave the rising state.
					var isRising = Time.unscaledTime < startTime + riseTime - _timeToRecoverFromRising;
					animator.SetBool(_isRisingAnimatorParam, isRising);
				}, "DroneUnitView.AnimateRising")
				.AddTo(_disposables);
		}

		private void CustomizeAnimateFalling()
		{
			Entity.IsFunctional
				.Where(x => !x).First()
				.ProfiledSubscribe(_ => {
					// The speed brings the skin down to _distanceBeforeEarthToFall in _timeToFall
					// seconds. For example, y 5, distance 1 and time 2 give 2 units per second. A
					// zero time gives zero speed and an immediate destroy.
					var fallSpeed = _timeToFall == 0 ? 0 : (_skin.transform.position.y - _distanceBeforeEarthToFall) / _timeToFall;

					Observable.EveryUpdate()
						.ProfiledSubscribe(x => { _skin.transform.position -= Vector3.up * Time.unscaledDeltaTime * fallSpeed; }, "DroneUnitView.CustomizeAnimateFalling.position").AddTo(_disposables);
					// Destroying the object runs OnDestroy, which disposes the falling
					// subscription with the rest.
					Observable.Timer(TimeSpan.FromSeconds(_timeToFall), Scheduler.MainThread)
						.ProfiledSubscribe(x => { Destroy(gameObject); }, "DroneUnitView.CustomizeAnimateFalling.Destroy").AddTo(_disposables);
				}, "DroneUnitView.CustomizeAnimateFalling.IsFunctional").AddTo(_disposables);
		}

		public override void TempShowWithLight(bool isToShow) {
		}
	}
}
