/*
 * Runs harpoon effects from launch to completion. An AddHarpoonEffectSignal creates an EffectInfo
 * at the actor's position aimed at the target point, creates a view initialised with it, and stops
 * the actor from moving. Each PerformStep dispatches every active effect on its HarpoonState: the
 * launcher moves the bullet out or back, the harpooner handles the hooked phase, and completed
 * effects are set aside. After the loop, completed effects are removed and the actor may move
 * again. A successful hook also adds a state effect that sets WarmupTime to 0. The signal
 * subscription made in the constructor is removed in Dispose.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Apocalypse.View.Effects;
using UniRx;

namespace Apocalypse.Commands.Game
{
    public class HarpoonEffectCommand : GameCommand
    {
        private readonly AddHarpoonEffectSignal _addHarpoonEffectSignal;
        private readonly MovementProperties _movementProperties;
        private readonly List<EffectInfo> _activeHarpoonEffects;
        private readonly HarpoonLauncher _launcher;
        private readonly EntityHarpooner _harpooner;
        private readonly StateEffectStorage _stateEffectStorage;
        private readonly Dictionary<EffectInfo, HarpoonEffectView> _tempHarpoonVisualizations;
        private readonly PropertySetterFactory _propertySetterFactory;
        private readonly Zenject.Factory<HarpoonEffectView> _tempHarpoonViewFactory;
        /// <summary>
        /// Duration passed to AddStateEffect for the zero-warmup effect that a successful hook
        /// grants.
        /// </summary>
        private readonly int _warmupEffectTime = 3;

        public HarpoonEffectCommand(AddHarpoonEffectSignal addHarpoonEffectSignal, MovementProperties movementProperties, HarpoonLauncher launcher, EntityHarpooner harpooner, StateEffectStorage stateEffectStorage, Zenject.Factory<HarpoonEffectView> tempHarpoonViewFactory, PropertySetterFactory propertySetterFactory)
        {
            _activeHarpoonEffects = new List<EffectInfo>();
            _tempHarpoonVisualizations = new Dictionary<EffectInfo, HarpoonEffectView>();

            _addHarpoonEffectSignal = addHarpoonEffectSignal;
            _movementProperties = movementProperties;
            _launcher = launcher;
            _harpooner = harpooner;
            _stateEffectStorage = stateEffectStorage;
            _tempHarpoonViewFactory = tempHarpoonViewFactory;
            _propertySetterFactory = propertySetterFactory;

            _addHarpoonEffectSignal.Event += OnAddHarpoonEffectSignal;
        }

        public override void Dispose()
        {
            _addHarpoonEffectSignal.Event -= OnAddHarpoonEffectSignal;
        }

        protected override GameCommandStatus PerformStep()
        {
            // Completed effects are gathered here and removed after the loop. Removing them from
            // _activeHarpoonEffects while indexing it would skip the element that follows each
            // removal.
            var completedEffects = new List<EffectInfo>();
            
            for (int i = 0; i < _activeHarpoonEffects.Count; i++)
            {
                EffectInfo harpoonPoint = _activeHarpoonEffects[i];

                // This class only reads HarpoonState and never assigns it; the launcher and
                // harpooner receive the EffectInfo and act on it.
                switch (harpoonPoint.HarpoonState.Value)
                {
                    case EffectInfo.State.BulletGoesToTarget:
                        _launcher.AdvanceBullet(harpoonPoint, true);
                        break;
                    case EffectInfo.State.BulletGoesBackFromTarget:
                        _launcher.AdvanceBullet(harpoonPoint, false);
                        break;
                    case EffectInfo.State.Harpooned:
                        _harpooner.ProcessStep(harpoonPoint);
                        break;
                    case EffectInfo.State.Completed:
                        completedEffects.Add(harpoonPoint);
                        break;
                    default:
                        // A state outside the four known values throws and ends the step.
                        throw new ArgumentOutOfRangeException(harpoonPoint.HarpoonState.ToString());
                }
            }

            for (int i = 0; i < completedEffects.Count; i++)
            {
                EffectInfo effectInfo = completedEffects[i];
                _activeHarpoonEffects.Remove(effectInfo);
                // Undoes the movement lock set in OnAddHarpoonEffectSignal.
                _movementProperties.SetUnitCanMove(effectInfo.Actor, true);

                if (effectInfo.IsHookSucessful == true)
                {
                    var warmupPropertyEffect = _propertySetterFactory.Create<float>(effectInfo.Actor, AffectedProperty.WarmupTime, 0f);
                    // WarmupTime is forced to 0 for _warmupEffectTime, with an empty tag array.
                    _stateEffectStorage.AddStateEffect(effectInfo.Actor, warmupPropertyEffect, _warmupEffectTime, new string[0]);
                }
                
                // Drops the view reference kept for this effect.
                _tempHarpoonVisualizations.Remove(effectInfo);
            }
            
            return GameCommandStatus.InProgress;
        }

        private void OnAddHarpoonEffectSignal(AddHarpoonEffectSignal.Data data)
        {
            // Forward is the normalised direction from the actor to the target. HarpoonState is
            // created with the enum's default value, so every effect starts in BulletGoesToTarget.
            // HookPosition starts at the actor.
            var effectInfo = new EffectInfo
            {
                Actor = data.Actor,
                StartPosition = data.Actor.Position.Value,
                TargetPoint = data.TargetPoint,
                Forward = (data.TargetPoint - data.Actor.Position.Value).Normalized,
                Speed = data.Speed,
                HookSize = data.HookSize,
                Damage = data.Damage,
                HookPosition = new ReactiveProperty<WorldPosition>(data.Actor.Position.Value),
                HarpoonState = new ReactiveProperty<EffectInfo.State>(),
                TouchedEntities = new List<Model.Entity.GameEntity>()
            };
            
            _activeHarpoonEffects.Add(effectInfo);

            var view = _tempHarpoonViewFactory.Create();
            view.Init(effectInfo);
            // Each EffectInfo is a new instance used as the key, so this assignment adds a new
            // entry rather than replacing one.
            _tempHarpoonVisualizations[effectInfo] = view;

            _movementProperties.SetUnitCanMove(data.Actor, false);
        }

        /// <summary>
        /// Mutable state for one harpoon, shared by this command, the launcher, the harpooner and
        /// the view. HarpoonState and HookPosition are reactive properties, so changes to them can
        /// be subscribed to.
        /// </summary>
        public class EffectInfo
        {
            public Model.WorldPosition StartPosition;
            public Model.WorldPosition TargetPoint;
            public Model.WorldPosition Forward;
            public Model.Entity.Unit Actor;
            public ReactiveProperty<State> HarpoonState;
                
            public float Speed;
            public float HookSize;

            public ReactiveProperty<Model.WorldPosition> HookPosition;
            
            public Model.WorldPosition HookedPosition;
            public Model.Entity.GameEntity HookedEntity;
            /// <summary>
            /// Read when the effect completes to decide whether the actor gets the zero-warmup
            /// effect.
            /// </summary>
            public bool IsHookSucessful;
            
            public List<Model.Entity.GameEntity> TouchedEntities;
            public float Damage;
            public WorldPosition? LastPositionOfHookedEntity;
            
            public enum State
            {
                /// <summary>
                /// First member, so it is the default state of a newly created effect.
                /// </summary>
                BulletGoesToTarget,
                BulletGoesBackFromTarget,
                Harpooned,
                Completed
            }
        }

        public class Factory : Zenject.Factory<HarpoonEffectCommand> { }
    }
}
