/*
 * Input and camera tuning values kept as serialized fields on a SharedKeyValueSettings base. The
 * inspector splits them into a gesture group and a camera auto-pilot group, and the defaults here
 * apply only until serialized values replace them.
 */
using System;
using Apocalypse.Setup.Shared;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class GestureSettings : SharedKeyValueSettings
    {
        [Header("Gestures")] 
        public float DoubleTapTime = 0.25f;
        public float TapTime = 0.5f;
        public float DoubleTapPrecision = 0.1f;
        /// <summary>
        /// The selection radius is set for both zoom extremes, with defaults of 1 at max zoom and
        /// 0.5 at min zoom.
        /// </summary>
        public float EntitySelectionRadiusOnMaxZoom = 1f;
        public float EntitySelectionRadiusOnMinZoom = 0.5f;
        public bool EnableEntitySelectionByClickOn3dModel;

        [Header("Camera auto-pilot")] 
        public bool ReturnToUnit;
        public float ReturnToUnitDelay = 3f;
        public float CameraTravelTime = 3f;
        public float CameraMaxSpeed = 3f;
        public float ZoomChangeSpeed = 0.1f;
        public float NormalZoomLevel = 15f;
        public float ZoomTransitionSpeed = 2f;
    }
}
