/*
 * Caches a caster collider's points in world space and, for a given light, turns them into
 * light-local vertices the light can see. GetVerts is the entry point: it refreshes the cached
 * world points through UpdateWorldPoints, drops points beyond the light radius, and raycasts from
 * the light toward each remaining point through the collider provider. It then fills one reused
 * VerticeData with each local hit point, whether the point was reached and its pseudo-angle,
 * sorting it when anything was added. The last seen position and rotation let later calls skip
 * recomputing world points.
 */
namespace Light2D.Core
{
    #region using directives

    using System.Collections.Generic;
    using UnityEngine;

    #endregion

    public class LightCollider
    {
        #region static fields

        /// <summary>
        /// A single Vertex.Comparer shared by all LightCollider instances through this static
        /// field.
        /// </summary>
        public static readonly Vertex.Comparer Comparer = new Vertex.Comparer();

        #endregion

        #region fields

        private readonly ICasterCollider _collider;
        private readonly IColliderProvider _colliderProvider;
        /// <summary>
        /// Reused: every GetVerts call clears and refills this instance and returns it, so each
        /// call replaces the previous call's results.
        /// </summary>
        private readonly VerticeData _obj = new VerticeData();
        private readonly Vector2[] _worldPoints;
        /// <summary>
        /// Starts at zero and identity, so a collider at the origin with no rotation skips its
        /// first refresh and keeps the points computed in the constructor.
        /// </summary>
        private Vector2 _lastPos;
        private Quaternion _lastRot;
        private Vector2 _tempWorldPoint;

        #endregion

        #region constructors

        public LightCollider(ICasterCollider co, IColliderProvider colliderProvider)
        {
            _collider = co;
            _colliderProvider = colliderProvider;

            // Every point is transformed here without any layer check, so the cache is filled
            // before the first GetVerts.
            _worldPoints = new Vector2[_collider.Points.Length];
            for (var i = 0; i < _collider.Points.Length; i++)
            {
                _worldPoints[i] = _collider.TransformPoint(_collider.Points[i]);
            }

            _lastPos = Vector2.zero;
            _lastRot = Quaternion.identity;
        }

        #endregion



        #region properties

        public ICasterCollider CasterCollider
        {
            get { return _collider; }
        }

        internal bool DidTransformChange
        {
            // Compares rotation only, so a pure move does not count as a change here.
            get { return _collider.Rotation != _lastRot; }
        }

        internal bool DidTransformDeleted
        {
            get { return _collider == null; }
        }

        #endregion

        void UpdateWorldPoints(int layer, ref bool forceToUpdate)
        {
            // update means the cache is current: true only when position and rotation both match
            // the last refresh and no refresh was forced.
            var update = _collider.Position == _lastPos;
            if (_collider.Rotation != _lastRot)
            {
                update = false;
            }

            if (forceToUpdate)
            {
                update = false;
            }

            if (update)
            {
                return;
            }

            for (var i = 0; i < _collider.Points.Length; i++)
            {
                _tempWorldPoint = _collider.TransformPoint(_collider.Points[i]);
                // A point is stored only if the collider's layer bit is in the mask, e.g. layer 3
                // needs bit 0b1000; otherwise the old point stays, but the transform below is
                // still recorded.
                if (((1 << _collider.Layer) & layer) != 0)
                {
                    _worldPoints[i] = _tempWorldPoint;
                }
            }

            _lastPos = _collider.Position;
            _lastRot = _collider.Rotation;
        }

        internal VerticeData GetVerts(Transform lightObjectTm, float lightRadius, float rangeLightAngle, ref bool sortAngles, int layerMask, float magRange, ref bool notifyReachedEventUsed, ref List<GameObject> listObjectsReached, bool forceToUpdatePoints)
        {
            var lightPos = Utils.TranslateVector2Axis(lightObjectTm.position, _collider.Axis);

            // Using the reached-notify event forces a refresh on every call.
            var forceToUpdatePointsAux = notifyReachedEventUsed || forceToUpdatePoints;

            UpdateWorldPoints(layerMask, ref forceToUpdatePointsAux);

            _obj.Clear();


            for (var i = 0; i < _worldPoints.Length; i++)
            {
                var pt = _worldPoints[i];

                var cDist = (pt - lightPos).sqrMagnitude;

                // Squared distances avoid a square root, and points outside the radius get no
                // raycast.
                if (cDist > lightRadius*lightRadius)
                {
                    continue;
                }

                Vector2 hitPt;
                var pReached = false;

                var d = (_worldPoints[i] - lightPos).magnitude;

                var rayHitPoint = _colliderProvider.GetRaycastPoint(lightPos, _worldPoints[i], _collider.Axis, d, layerMask);

                // A returned point equal to the target counts as an unobstructed ray; any other
                // point is taken as a hit.
                var rayHit = !rayHitPoint.Equals(_worldPoints[i]);

                if (rayHit)
                {
                    hitPt = rayHitPoint;

                    var tempPt1 = Utils.InverseTransformPoint(lightObjectTm, _worldPoints[i], _collider.Axis);
                    var tempPt2 = Utils.InverseTransformPoint(lightObjectTm, rayHitPoint, _collider.Axis);
                    
                    // The tolerance grows with distance and is compared against squared
                    // light-space lengths: d = 10 and magRange = 0.5 give 1.5, so a hit at squared
                    // length 99 still marks a target at 100 as reached.
                    var distMargin = magRange + d*0.1f;
                    if (tempPt1.sqrMagnitude >= tempPt2.sqrMagnitude - distMargin &&
                        tempPt1.sqrMagnitude <= tempPt2.sqrMagnitude + distMargin)
                    {
                        pReached = true;
                    }

                }
                else
                {
                    hitPt = _worldPoints[i];
                    pReached = true;
                }

                hitPt = Utils.InverseTransformPoint(lightObjectTm, hitPt, _collider.Axis);

                var angle = Utils.PseudoAngle(hitPt.x, hitPt.y);

                // Lows and His record whether any vertex has a pseudo-angle below 0 or above 2.
                if (angle < 0)
                {
                    _obj.Lows = true;
                }

                if (angle > 2)
                {
                    _obj.His = true;
                }

                //or respective check for 360 degree
                if (Mathf.RoundToInt(rangeLightAngle) == 360)
                {
                    if (hitPt.sqrMagnitude <= lightRadius*lightRadius)
                    {
                        _obj.Add(hitPt, pReached, angle);
                    }
                }
                else
                {

                    //Checking angle
                    if (Vector3.Angle(hitPt, Vector3.up) < rangeLightAngle * 0.5f && hitPt.sqrMagnitude <= lightRadius * lightRadius)
                    {
                        _obj.Add(hitPt, pReached, angle);
                    }
                }
                
            }

            if (_obj.Verts.Count > 0)
            {
                // sortAngles is only ever set to true, never back to false, so once set it stays
                // true for the caller.
                sortAngles = true;
                _obj.Sort();
            }

            return _obj;
        }
    }
}
