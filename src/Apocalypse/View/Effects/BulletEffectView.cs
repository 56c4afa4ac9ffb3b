/*
 * Moves a bullet effect in a straight line from the attacker point to the target point at a
 * constant speed, driven by unscaled time so Time.timeScale does not affect it. Init fixes the
 * endpoints and speed, works out the flight time, aims the effect and only then hooks OnUpdate
 * into the inherited Update delegate. OnUpdate interpolates the position each frame and completes
 * the effect when it arrives.
 */
using Apocalypse.Model.Entity;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class BulletEffectView : EffectView, IShootEffect, IEffectView<ShootData>, ISkinResource<ShootData>, IComponentSkin
    {
        /// <summary>
        /// This default speed applies only when ShootData.Speed is null.
        /// </summary>
        [SerializeField]
        protected float Speed = 18f;
        
        private Vector3 _startPoint;
        private Vector3 _endPoint;
        private float _speed;
        private float _startTime;
        private float _totalTime;

        private void OnUpdate()
        {
            // Progress is clamped to 0..1. For example, 9 units at speed 18 gives a _totalTime of
            // 0.5 s, so after 0.25 s the bullet is halfway.
            var normalizedProgress = Mathf.Clamp01((Time.unscaledTime - _startTime) / _totalTime);
            transform.localPosition = Vector3.Lerp(_startPoint, _endPoint, normalizedProgress);
            // Sets the final position before completing, so the effect ends exactly on the target
            // point.
            if (normalizedProgress >= 1f)
            {
                CompleteNow();
            }
        }
        
        
        public void Init(string resourceId, ShootData model)
        {
            base.Init(resourceId, model.AttackerPoint, true);
            _startPoint = model.AttackerPoint;
            _endPoint = model.TargetPoint;
            // model.Speed is nullable; any value it has overrides the serialized default.
            _speed = model.Speed != null ? (float)model.Speed : Speed;
            _startTime = Time.unscaledTime;
            var distance = Vector3.Distance(_startPoint, _endPoint);
            // At zero distance, _totalTime would be zero and LookRotation would get a zero vector,
            // so the effect completes after a short timeout and never moves.
            if (distance <= 0f)
            {
                CompleteAfterTimeout(0.01f);
                return;
            }
            
            _totalTime = distance / _speed;
            transform.localRotation = Quaternion.LookRotation((_endPoint - _startPoint).normalized, Vector3.up);

            // OnUpdate is attached last, after every field it reads has been set.
            Update = OnUpdate;
        }
    }
}
