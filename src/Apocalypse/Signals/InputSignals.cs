/*
 * Zenject signals for camera and touch input, each with a nested Trigger used to fire it. The
 * payloads are a zoom amount, a camera movement, a selected view, a tap, a double tap or a drag.
 */
using UnityEngine;

namespace Apocalypse.Signals
{
    public class ZoomSignal : Zenject.Signal<float>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class MoveCameraSignal : Zenject.Signal<Vector2>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class SelectObjectSignal : Zenject.Signal<View.Entity.ISelectableView>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class TapSignal : Zenject.Signal<TapSignal.Param>
    {
        public class Trigger : TriggerBase
        {
        }

        /// <summary>
        /// IsTapedOnUnit tells handlers, along with the 3D position, whether the tap landed on a
        /// unit.
        /// </summary>
        public struct Param{
            public Vector3 Position;
            public bool IsTapedOnUnit;
        }
    }

    public class DoubleTapSignal : Zenject.Signal<Vector3>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class DoubleTapUnitSignal : Zenject.Signal<Apocalypse.Model.Entity.Unit>
    {
        public class Trigger : TriggerBase
        {
        }
    }

    public class DragSignal : Zenject.Signal<DragSignal.Param>
    {
        public class Trigger : TriggerBase
        {
        }

        public enum DragPhase
        {
            Start,
            Update,
            End
        }

        /// <summary>
        /// Carries the drag in world space and screen space at once, with DragPhase marking start,
        /// update or end.
        /// </summary>
        public struct Param
        {
            public Vector3 WorldPoint;
            public Vector2 WorldDelta;
            public Vector2 ScreenPoint;
            public DragPhase DragPhase;
        }
    }
}
