/*
 * Zenject signals raised when a particular kind of entity is selected, one per entity type. Each
 * carries the selected model object and is paired with a nested Trigger that fires it. Two signals
 * take a GameEntity: one for selection and one asking for the entity to be centered in the camera.
 */
using Apocalypse.Model.Entity;
using Apocalypse.View.Entity;

namespace Apocalypse.Signals
{
    public class CoreSelectedSignal : Zenject.Signal<CoreUnit>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class ExecutiveEntitySelectedSignal : Zenject.Signal<GameEntity>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    /// <summary>
    /// Same payload as the selection signal above, but a separate signal, so handlers of one do not
    /// receive the other.
    /// </summary>
    public class ExecutiveEntityCenterInCameraSignal : Zenject.Signal<GameEntity>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class ResourcePlaceSelectedSignal : Zenject.Signal<ResourcePlace>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class ResourceGeneratorSelectedSignal : Zenject.Signal<ResourceGenerator>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class WarnSignSelectedSignal : Zenject.Signal<Model.Entity.WarnSign>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class CropContainerSelectedSignal : Zenject.Signal<CropContainer>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class ActivatorContainerSelectedSignal : Zenject.Signal<ActivatorContainer>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class PlayerUnitSelectedSignal : Zenject.Signal<HumanUnit>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class EnemyRobotSelectedSignal : Zenject.Signal<RobotUnit>
    {
        public class Trigger : TriggerBase
        {
        }
    }
}
