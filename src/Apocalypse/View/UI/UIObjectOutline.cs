/*
 * Draws an outline of a visualizer's shape with a LineRenderer, pooled so that outlines are
 * reused. Init copies the shape points into world positions and shows the object. Free hides it
 * and returns the visualizer to the pool. RemoveAfterTimeout runs a removal callback once after a
 * delay. Only the most recent timer is kept, and Free and Dispose cancel it.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Utils;
using Apocalypse.View.Effects;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.UI
{
    [RequireComponent(typeof(LineRenderer))]
    public class UIObjectOutline : ProfiledMonoBehaviour, IReusable<IVisualizer>
    {
        public class Factory : Zenject.Factory<UIObjectOutline>
        {
        }

        public class Pool : ObjectPool<IVisualizer, UIObjectOutline, Factory>
        {
            public Pool(Factory factory) : base(1, 5, factory)
            {
            }
        }
        
        LineRenderer _lineRenderer;
        /// <summary>
        /// Fetches the LineRenderer on first use and caches it for later calls.
        /// </summary>
        LineRenderer LineRendererRef => _lineRenderer ?? (_lineRenderer = GetComponent<LineRenderer>());

        /// <summary>
        /// Pending removal timer; it is replaced by each RemoveAfterTimeout call and cancelled by
        /// Free or Dispose.
        /// </summary>
        IDisposable _timeout;

        IVisualizer _visualizer;

        public void Dispose()
        {
            _visualizer = null;
            if (_timeout != null) _timeout.Dispose();
            _timeout = null;
            // Destroy is used while playing; outside play mode the object is removed at once with
            // DestroyImmediate.
            if (Application.isPlaying)
            {
                Destroy(gameObject);
            }
            else if (gameObject != null)
            {
                DestroyImmediate(gameObject);
            }
        }

        public void Init(IVisualizer visualizer)
        {
            _visualizer = visualizer;
            var shapePoints = visualizer.GetShapePoints();
            var shapePos = visualizer.Position;

            var points = new Vector3[shapePoints.Length];
            for (var i = 0; i < shapePoints.Length; i++)
            {
                // Shape points are relative to the visualizer; e.g. a point at (1,0,0) with
                // position (5,0,2) is drawn at (6,0,2).
                points[i] = shapePoints[i] + shapePos;
            }

            // Sets the count first so the renderer holds exactly these points and none left from
            // an earlier, longer shape.
            LineRendererRef.numPositions = points.Length;
            LineRendererRef.SetPositions(points);

            transform.position = visualizer.Position;

            gameObject.SetActive(true);
        }

        public IVisualizer Free()
        {
            if (_timeout != null) _timeout.Dispose();
            _timeout = null;
            gameObject.SetActive(false);
            var result = _visualizer;
            _visualizer = null;
            return result;
        }

        public void RemoveAfterTimeout(double timeout, Action removeAction)
        {
            // Cancels any earlier timer so only the latest timeout calls removeAction.
            if (_timeout != null) _timeout.Dispose();
            // Fires once on the main thread after the given number of seconds; AddTo(this) also
            // drops the timer if this object is destroyed first.
            _timeout = Observable.Timer(TimeSpan.FromSeconds(timeout), Scheduler.MainThread)
                .ProfiledSubscribe(_ => removeAction(), "UIObjectOutline.RemoveAfterTimeout")
                .AddTo(this);
        }
    }
}
