/*
 * Zenject signal that wraps the damaged destroyable geometry in a struct with one field.
 */
using Zenject;
using Apocalypse.Model.Spatial;

namespace Apocalypse.Signals
{
    public class GeometryDamagedSignal : Signal<GeometryDamagedSignal.SignalData>
    {
        public class Trigger : TriggerBase {}
        
        public struct SignalData
        {
            public IDestroyableGeometry Geometry;
        }
    }
}
