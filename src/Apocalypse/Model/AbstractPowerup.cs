/*
 * Holds the values every powerup shares, copied once from its config, and leaves applying and
 * clearing the effect to subclasses; each subclass chooses what float amount Apply returns.
 * GetSerializationData packs the current ids, power and duration into a transport object for the
 * network layer.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;

namespace Apocalypse.Model
{
    public abstract class AbstractPowerup : IPowerup, ISerializableModel<PowerupTransportData>
    {
        public abstract float Apply(Unit unit);

        public abstract void Clear(Unit unit);

        internal AbstractPowerup(PowerupConfig config)
        {
            Power = config.Amount;
            Duration = config.Duration;
            DotEffectPeriod = config.DotEffectPeriod;
            ConfigId = config.Id;
            PowerupType = config.Type;
        }

        public PowerupType PowerupType { get; private set; }

        public float Power { get; private set; }

        public float Duration { get; private set; }

        public float DotEffectPeriod { get; private set; }

        public string ConfigId { get; set; }

        public string InstanceId { get; set; }

        public virtual void Extend(float duration)
        {
            // Lengthens the powerup in place, and GetSerializationData sends the new total.
            Duration += duration;
        }

        public virtual bool IsSameType(IPowerup powerup)
        {
            // Compares only the config type; subclasses may narrow this further.
            return PowerupType == powerup.PowerupType;
        }

        public PowerupTransportData GetSerializationData()
        {
            var transportData = new PowerupTransportData
            {
                ConfigId = ConfigId,
                InstanceId = InstanceId,
                Power = Power,
                Duration = Duration
            };
            return transportData;
        }
    }
}
