/*
 * Holds a mechanism's activation settings, its callback and its tick counters as one game entity.
 * The constructor seeds the two countdowns from the triggers. GetSerializationData copies every
 * field except OnActivate, because a delegate has no place in the data object.
 */
using System;
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;

namespace Apocalypse.Model.Entity
{
    /// <summary>
    /// A mechanism a skill places: it appears at the given tick, waits for its triggers, then counts
    /// down and calls OnActivate once.
    /// </summary>
    public class ActivatableMechanism : GameEntity
    {
        public readonly ActivateTriggers ActivateTriggers;
        public readonly Action OnActivate;
        public readonly long AppearTick;

        /// <summary>
        /// These are mutable state copied into the serialization data. This class itself sets only
        /// the two countdowns, and only at construction.
        /// </summary>
        public ActivatableMechanismState ActivatedState;
        public long TicksToAppear;
        public long TicksToActivate;
        public long StartActivatingTick;

        public ActivatableMechanism(ActivateTriggers activateTriggers, Action onActivate, long appearTick, EntityConstructionParams constructionParams)
            : base(constructionParams)
        {
            ActivateTriggers = activateTriggers;
            OnActivate = onActivate;
            AppearTick = appearTick;
            // The countdowns start from the trigger values, so TicksToStartCheckingTriggers of 10
            // gives TicksToAppear 10.
            TicksToAppear = activateTriggers.TicksToStartCheckingTriggers;
            TicksToActivate = activateTriggers.TicksToActivate;
            // ConfigId is the runtime type name, so a subclass reports its own name.
            ConfigId = GetType().Name;
        }

        public override GameEntityData GetSerializationData()
        {
            // FillBaseSerializationData adds the base entity fields to the mechanism-specific ones
            // set here.
            return FillBaseSerializationData(new ActivatableMechanismData
            {
                ActivatedState = ActivatedState,
                TicksToActivate = TicksToActivate,
                TicksToAppear = TicksToAppear,
                ActivateTriggers = ActivateTriggers,
                AppearTick = AppearTick,
                StartActivatingTick = StartActivatingTick
            });
        }
    }
}
