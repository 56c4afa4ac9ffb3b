/*
 * Starts the visual effect for a powerup being activated, passing the powerup's config id and a
 * PowerupEffectData to EffectFactory.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.View;
using Apocalypse.View.Effects;
using UnityEngine;

namespace Services.Commands.UnitAction.Components
{
    public class PowerupEffectPlayer
    {
        private readonly EffectFactory _effectFactory;

        public PowerupEffectPlayer
        (
            EffectFactory effectFactory
        )
        {
            _effectFactory = effectFactory;
        }

        /// <summary>
        /// The world position is converted to a Unity Vector3, and the powerup and activating unit
        /// are passed through as they are. Nothing is returned, and what the effect does is up to
        /// the factory.
        /// </summary>
        public void PlayEffectFor(IPowerup powerup, WorldPosition point, Unit activator)
        {
            _effectFactory.CreatePowerupActivateEffect(
                    powerup.ConfigId,
                    new PowerupEffectData()
                    {
                        Powerup = powerup,
                        ActivatePoint = point.ToVector3(),
                        Activator = activator,
                    }
            );
        }
    }
}
