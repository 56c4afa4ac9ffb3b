using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model.Entity
{
    /// <summary>
    /// A container a human unit activates by standing near it; it appears after AppearDelay server
    /// seconds, and TicksToAppear stays int.MaxValue until the game has started counting.
    /// </summary>
    public class ActivatorContainer : GameEntity
    {
        public readonly int AppearDelay;
        public readonly float VisibleRange;
        public int TicksToAppear = int.MaxValue;

        public ActivatorContainer(WorldPosition position, string id, int appearDelay, float visibleRange, NavigationSettings navigationSettings)
            : base(new EntityConstructionParams(null, 0, position, navigationSettings))
        {
            ConfigId = id;
            InstanceId = id;
            AppearDelay = appearDelay;
            VisibleRange = visibleRange;
        }

        public override GameEntityData GetSerializationData()
        {
            return FillBaseSerializationData(new ActivatorContainerData
            {
                AppearDelay = AppearDelay,
                TicksToAppear = TicksToAppear,
                VisibleRange = VisibleRange
            });
        }
    }
}
