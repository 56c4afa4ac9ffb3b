/*
 * Zenject signal that pairs a human unit with the crop container it clears.
 */
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Signals
{
    public class ClearContainerSignal : Signal<ClearContainerSignal.Data>
    {
        public class Trigger : TriggerBase {}
        
        public struct Data
        {
            public HumanUnit Unit;
            public CropContainer CropContainer;
        }
    }
}
