/*
 * Moves a harpoon hook one tick at a time for a harpoon effect and checks whether it hooks
 * something. The caller says whether the hook is flying out toward its target point or returning
 * to the actor. Either way the hook moves by Speed times the tick length, capped at the remaining
 * distance. The segment it covers is raycast, and a hit on any entity other than the actor marks
 * the effect as harpooned and fires the harpooned signal. The effect's state changes to returning
 * when the hook reaches the target, and to completed when the hook reaches the actor or the actor
 * has moved.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using UnityEngine;

namespace Apocalypse.Commands.Game
{
    public class HarpoonLauncher
    {
        private readonly BulletRaycaster _bulletRaycaster;
        private readonly GameTime _gameTime;
        private readonly IsHarpoonedSignal.Trigger _isHarpoonedTrigger;

        public HarpoonLauncher(BulletRaycaster bulletRaycaster, GameTime gameTime, IsHarpoonedSignal.Trigger isHarpoonedTrigger)
        {
            _bulletRaycaster = bulletRaycaster;
            _gameTime = gameTime;
            _isHarpoonedTrigger = isHarpoonedTrigger;
        }

        public void AdvanceBullet(HarpoonEffectCommand.EffectInfo effect, bool isToAdvanceForward)
        {
            // The effect ends as soon as the actor is more than about 0.224 (the square root of
            // 0.05) away from where it fired.
            if (WorldPosition.DistanceSqr(effect.StartPosition, effect.Actor.Position.Value) > 0.05f)
            {
                effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.Completed;
                return;
            }
            //advancing forward
            if (isToAdvanceForward)
            {
                float distance = (effect.HookPosition.Value - effect.TargetPoint).Magnitude;
                // Reaching the target point turns the hook around. The return trip starts on the
                // next call, with the caller passing false.
                if (distance < 0.01)
                {
                    effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.BulletGoesBackFromTarget;
                    return;
                }
                float actualDist = effect.Speed * _gameTime.ConstantTickTime;
                // Capping the step at the remaining distance makes the hook land exactly on the
                // target. Example: Speed 20 and tick 0.05 give a step of 1, and with 0.4 left the
                // hook moves 0.4.
                actualDist = Mathf.Min(actualDist, distance);
                WorldPosition travelVect = effect.Forward * actualDist;
                WorldPosition lastPosition = effect.HookPosition.Value;
                WorldPosition newPosition = effect.HookPosition.Value + travelVect;
                TryHookSomething(effect, lastPosition, newPosition);
            }
            else
            {
                // The return trip measures against the actor's current position, not the start
                // position.
                float distance = (effect.HookPosition.Value - effect.Actor.Position.Value).Magnitude;
                if (distance < 0.01)
                {
                    effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.Completed;
                    return;
                }
                float actualDist = effect.Speed * _gameTime.ConstantTickTime;
                actualDist = Mathf.Min(actualDist, distance);
                // Scales the hook-to-actor vector by step over distance. Example: with the actor 3
                // away and a step of 1, the hook covers one third of the way.
                WorldPosition travelVect = (effect.Actor.Position.Value - effect.HookPosition.Value) * (actualDist / distance);
                WorldPosition lastPosition = effect.HookPosition.Value;
                // On the way back the hook moves straight toward the actor's current position, so
                // it reaches the actor even if the actor has drifted slightly off the forward line.
                WorldPosition newPosition = effect.HookPosition.Value + travelVect;
                TryHookSomething(effect, lastPosition, newPosition);
            }
        }
        
        private void TryHookSomething(HarpoonEffectCommand.EffectInfo effect, WorldPosition oldPosition,
            WorldPosition newPosition)
        {
            // The ray covers exactly the segment moved this tick, so both outbound and return
            // movement can hook something.
            Vector3 rayDirection = (newPosition - oldPosition).ToVector3();
            RaycastHit? hit = _bulletRaycaster.RaycastBullet(oldPosition.ToVector3(), rayDirection,
                rayDirection.magnitude, true);
            if (hit != null)
            {
                GameEntity entity = _bulletRaycaster.GetIfEnity(hit.Value.transform);
                // A hit on the actor itself is ignored, so the hook can pass through its owner.
                if (entity != effect.Actor)
                {
                    Vector3 hitPoint = hit.Value.transform.position;
                    effect.IsHookSucessful = true;
                    effect.HookedEntity = entity;
                    // The hooked position is taken from the hit object's transform position, not
                    // from the exact contact point of the ray.
                    effect.HookedPosition = WorldPosition.FromVector3(hitPoint);
                    effect.HarpoonState.Value = HarpoonEffectCommand.EffectInfo.State.Harpooned;
                    _isHarpoonedTrigger.Fire(
                        new IsHarpoonedSignal.Data() { Actor = effect.Actor, Victim = entity, Direction = rayDirection });
                }
            }

            // The hook moves to the end of the segment whether or not something was hooked.
            effect.HookPosition.Value = newPosition;
        }
    }
}
