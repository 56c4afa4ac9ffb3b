/*
 * Declares geometry that units can repair: it has an instance id, reactive health, a position to
 * repair from, a damaged flag and the amount of materials a repair needs.
 */
using UniRx;

namespace Apocalypse.Model.Spatial
{
    public interface IRepairableGeometry
    {
        string InstanceId { get; }

        IReactiveProperty<float> Health { get; }

        WorldPosition GetRepairPosition(WorldPosition from);

        void Repair(float amount);

        WorldPosition CenterPosition { get; }

        bool IsDamaged { get; }

        float MaterialsNeeded { get; }
        
    }

}
