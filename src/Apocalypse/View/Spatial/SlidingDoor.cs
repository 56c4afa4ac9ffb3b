/*
 * Moves a door between a closed and an opened local position with an eased animation, and swaps
 * its mesh by health. Awake puts the door at ClosedState, matching the initial closed flag. Open
 * and Close do nothing if the door is already in the asked state. Otherwise they dispose any
 * running movement and start a new one from the full start state to the other end. Each movement
 * is a per-frame UniRx subscription that writes transform.localPosition until OpenTime seconds
 * have passed.
 */
using System;
using Apocalypse.Utils;
using Apocalypse.View;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.Spatial
{
    public class SlidingDoor : ProfiledMonoBehaviour
    {
        public Vector3 OpenedState;

        public Vector3 ClosedState;

        public Mesh[] MeshStates;

        public float OpenTime = 1f;

        public AnimationCurve AnimationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        private bool _isOpened;

        private IDisposable _animation;

        private MeshFilter _meshFilter;

        protected MeshFilter MeshFilterRef
        {
            get
            {
                // Looks up the MeshFilter on first use and reuses the cached reference afterwards.
                return _meshFilter ?? (_meshFilter = GetComponent<MeshFilter>());
            }
        }

        protected void Awake()
        {
            _isOpened = false;
            transform.localPosition = ClosedState;
        }

        public void UpdateHealth(float healthPercent)
        {
            // WallMeshGenerator picks one of the MeshStates meshes for the given health fraction.
            MeshFilterRef.sharedMesh = WallMeshGenerator.GetMeshForHealth(MeshStates, healthPercent);

            // Below 0.1 the door is hidden. For example, 0.05 deactivates it and 0.1 keeps it
            // shown.
            gameObject.SetActive(healthPercent >= .1f);
        }

        public void Open()
        {
            if (_isOpened)
            {
                return;
            }
            _isOpened = true;

            // The old movement is disposed first so that two subscriptions never write the
            // position in the same frame.
            if (_animation != null)
            {
                _animation.Dispose();
            }

            _animation = CreateMovement(ClosedState, OpenedState, OpenTime);
        }

        private IDisposable CreateMovement(Vector3 start, Vector3 end, float animationTime)
        {
            // The end is fixed as an absolute game time, so frames skipped while disabled still
            // use up the duration.
            var animationEnd = Time.time + animationTime;

            // Frames pass only while the component is enabled and the object is active. The stream
            // ends on the first passing frame after animationEnd, and the returned disposable
            // stops it sooner.
            var stream = Observable.EveryUpdate()
                                   .Where(x => enabled && gameObject.activeInHierarchy)
                                   .TakeWhile(x => Time.time <= animationEnd)
                                   .ProfiledSubscribe(x =>
                                   {
                                       // Elapsed fraction of the movement. With animationTime 1
                                       // and animationEnd 11, Time.time 10.25 gives 1 - 0.75 =
                                       // 0.25, and this is then reshaped by the curve before the
                                       // lerp.
                                       var animationRatio = 1f - (animationEnd - Time.time) / animationTime;
                                       transform.localPosition = Vector3.Lerp(start, end, AnimationCurve.Evaluate(animationRatio));
                                   }, "SlidingDoor.CreateMovement EveryUpdate");

            return stream;
        }

        public void Close()
        {
            if (!_isOpened)
            {
                return;
            }
            _isOpened = false;

            if (_animation != null)
            {
                _animation.Dispose();
            }

            _animation = CreateMovement(OpenedState, ClosedState, OpenTime);
        }

        protected override void OnDestroy()
        {
            // Stops the per-frame writes before the component goes away.
            if (_animation != null)
            {
                _animation.Dispose();
                _animation = null;
            }
            base.OnDestroy();
        }
    }
}
