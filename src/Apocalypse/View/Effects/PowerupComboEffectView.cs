/*
 * Plays a three-stage particle effect for an active powerup: a start burst, a loop and an end
 * burst. Init plays the start and schedules the loop, after the start's duration or almost at
 * once. The loop can be pinned to the activator's weapon barrel, or to a named child of it. The
 * powerup-deactivated signal, subscribed in Construct and unsubscribed in OnDestroy, triggers the
 * end burst only for the stored unit and powerup. Reset stops every stage, clears the references
 * and cancels a pending loop start; Free and OnDestroy both call it.
 */
using System;
using Apocalypse.Commands;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Utils;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class PowerupComboEffectView : EffectView, IPowerupViewEffect
    {
        [SerializeField]
        protected ParticleSystem StartEffect;

        [SerializeField]
        protected ParticleSystem LoopEffect;

        [SerializeField]
        protected ParticleSystem EndEffect;

        [SerializeField]
        protected bool DelayLoopEffect = true;

        [SerializeField]
        protected string CustomBarrelPointName = string.Empty;

        [SerializeField]
        protected bool AttachLoopToWeapon;

        /// <summary>
        /// Holds the loop-start timer, so Reset can cancel it if the effect is freed before the
        /// loop begins.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Set only when the loop is attached to a weapon; OnUpdate keeps the loop glued to it.
        /// </summary>
        private Transform _weaponBarrel;

        private PowerupDeactivatedSignal _powerupDeactived;

        private IPowerup _powerup;
        private Model.Entity.Unit _activator;

        [Inject]
        public void Construct(PowerupDeactivatedSignal powerupDeactived)
        {
            _powerupDeactived = powerupDeactived;
            _powerupDeactived.Event += PowerupDeactivedOnEvent;

            Update = OnUpdate;
        }

        private void OnUpdate()
        {
            // The whole effect tracks the activator's current position on every call.
            transform.localPosition = _activator.Position.Value.ToVector3();

            if (_weaponBarrel != null)
            {
                LoopEffect.transform.position = _weaponBarrel.position;
                LoopEffect.transform.rotation = _weaponBarrel.transform.rotation;
            }
        }
        
        private void PowerupDeactivedOnEvent(PowerupDeactivatedSignal.Data data)
        {
            // Deactivations of other units or other powerups are ignored.
            if (data.Unit == _activator && data.Powerup == _powerup)
            {
                EndEffect.Play(true);
                LoopEffect.Stop(true);

                // With an end effect lasting 0.8s, the view completes after 0.9s.
                CompleteAfterTimeout(EndEffect.main.duration + 0.1f);
            }
        }

        public void Init(string resourceId, PowerupEffectData model)
        {
            Init(resourceId, model.ActivatePoint, true);

            _powerup = model.Powerup;
            _activator = model.Activator;

            StartEffect.Play(true);
            // With DelayLoopEffect and a 1.5s start effect, the loop begins 1.5s after Init;
            // without DelayLoopEffect it begins after 0.01s.
            Observable.Timer(TimeSpan.FromSeconds(DelayLoopEffect ? StartEffect.main.duration : 0.01f)).ProfiledSubscribe(_ =>
            {
                if (AttachLoopToWeapon)
                {
                    // The weapon is read when the timer fires, not at Init. If there is no weapon
                    // then, the loop plays at the effect's own position.
                    var weapon = model.Activator.Weapon.Value;
                    if (weapon != null)
                    {
                         _weaponBarrel = weapon.BarrelTransform;
                        
                        if(!string.IsNullOrEmpty(CustomBarrelPointName))
                        {
                            // If the named child is not found, the barrel itself is kept as the
                            // anchor.
                            var childPoint = _weaponBarrel.FindChild(CustomBarrelPointName);
                            if (childPoint != null)
                            {
                                _weaponBarrel = childPoint; 
                            }
                        }
                        
                        // Placed here immediately, so the first frame of the loop is already at
                        // the barrel before OnUpdate runs.
                        LoopEffect.transform.position = _weaponBarrel.position;
                        LoopEffect.transform.rotation = _weaponBarrel.transform.rotation;
                    }
                }

                LoopEffect.Play(true);
            }, "PowerupComboEffectView.ObservableTimer").AddTo(_disposables);

            BindToVisiblity(model.Activator);
        }

        private void Reset()
        {
            StartEffect.Stop(true);
            LoopEffect.Stop(true);
            EndEffect.Stop(true);

            _powerup = null;
            _activator = null;
            _weaponBarrel = null;

            // Clear disposes the timer subscriptions, so a loop start still pending after Free
            // never plays.
            _disposables.Clear();
        }

        public override void Free()
        {
            base.Free();

            Reset();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Reset();

            _powerupDeactived.Event -= PowerupDeactivedOnEvent;
        }
    }
}
