/*
 * Declares a timed powerup with a power and a duration that is applied to a unit and cleared from
 * it, can be extended, is compared with others by type, and is serialised to transport data.
 */
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;

namespace Apocalypse.Model
{
    public interface IPowerup : ISerializableModel<PowerupTransportData>
    {
        float Power { get; }

        float Duration { get; }

        float Apply(Unit unit);

        void Clear(Unit unit);
        
        void Extend(float duration);

        PowerupType PowerupType { get; }

        bool IsSameType(IPowerup powerup);
    }
}
