/*
 * A one-shot command. On its first step it spawns a hit visual at the explosion position, sized by
 * the data's radius, then damages obstacles there through ObstacleDamager. It returns Complete so
 * it does not step again. Position and data arrive as the Factory's two runtime parameters.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.View.Effects;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.Misc
{
    public class ExplosionCommand : GameCommand
    {
        private readonly EffectFactory _effectFactory;
        private readonly ObstacleDamager _obstacleDamager;

        private ExplosionData _data;
        private WorldPosition _position;

        [Inject]
        public ExplosionCommand(WorldPosition position, ExplosionData data, ObstacleDamager obstacleDamager,
            EffectFactory effectFactory)
        {
            _position = position;
            _obstacleDamager = obstacleDamager;
            _data = data;
            _effectFactory = effectFactory;
        }

        public override void Dispose()
        {}

        protected override GameCommandStatus PerformStep()
        {
            // Only TargetPoint and Radius come from this explosion; AttackerPoint is left at the
            // origin.
            _effectFactory.CreateHitEffectForEntity("GrenadeGun_n", new HitData()
            {
                AttackerPoint = Vector3.zero,
                TargetPoint = _position.ToVector3(),
                Radius = _data.Radius
            });

            _obstacleDamager.DamageObstacles(_data, _position);
            
            // Complete stops further steps through GameCommand.FixedStep.
            return GameCommandStatus.Complete;
        }

        /// <summary>
        /// The factory arguments are the position and then the explosion data, matching the
        /// constructor.
        /// </summary>
        public class Factory : Factory<WorldPosition, ExplosionData, ExplosionCommand>
        { }

    }
}
