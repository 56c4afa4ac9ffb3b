/*
 * Zenject signal that carries repairable geometry and a UniRx ReactiveProperty, so listeners can
 * subscribe to repair progress.
 */
using UniRx;
using Zenject;
using Apocalypse.Model.Spatial;

namespace Apocalypse.Signals
{
    public class GeometryRepairedSignal : Signal<GeometryRepairedSignal.SignalData>
    {
        public class Trigger : TriggerBase {}
        
        public struct SignalData
        {
            public IRepairableGeometry Repairable;
            public ReactiveProperty<float> Progress;
        }
    }
}
