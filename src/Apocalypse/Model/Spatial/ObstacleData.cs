/*
 * Wraps one navigation and vision obstacle and republishes itself, as a ReactiveProperty of its
 * own type, when its state changes in ways observers care about. When built with a destroyable, it
 * subscribes to that object's health paired with the previous value. Each change recomputes the
 * navigation cost through the supplied function. A notification is forced when health crosses a
 * quarter-durability band, reaches zero (making the obstacle inactive), or crosses half durability
 * (changing whether it blocks view). The nested Light2DCollider turns the vision outline into a
 * polygon caster, and Dispose ends the health subscription.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using Light2D.Core;
using UniRx;
using UnityEngine;

namespace Apocalypse.Model.Spatial
{
    public class ObstacleData :
        ReactiveProperty<ObstacleData>, INavObstacle, IConfigurabeModelContract
    {
        private readonly NavPointFlags _flags;
        private readonly WorldPosition[] _navigationOutline;
        private readonly Func<IDestroyableGeometry, float> _calculateNavigationCost;
        /// <summary>
        /// Health must stay strictly above this threshold for the obstacle to keep blocking view.
        /// </summary>
        private readonly float _halfDurability;
        /// <summary>
        /// Lower bounds of the four health bands, at 0, 25, 50 and 75 percent of durability. They
        /// must stay in ascending order for ClampHp to work.
        /// </summary>
        private readonly float[] _hpClamps;
        private IDisposable _healthUpdateStream;

        public ObstacleData(string instanceId, NavPointFlags flags, VisionFlags visionFlags,
            WorldPosition[] navigationOutline, WorldPosition[] visionOutline, IBuffProvider buffProvider,
            IDestroyableGeometry destroyable, Func<IDestroyableGeometry, float> calculateNavigationCost)
        {
            InstanceId = instanceId;
            Destroyable = destroyable;
            _flags = flags;
            _navigationOutline = navigationOutline;
            _calculateNavigationCost = calculateNavigationCost;
            CasterCollider = new Light2DCollider(visionOutline, visionFlags);
            Cost = new FloatReactiveProperty();
            BuffProvider = buffProvider;
            Rect = WorldRect.BoundingPoints(navigationOutline);
            Active = true;
            IsViewBlocker = true;
            Height = 1;
            // Without a destroyable there is no subscription: the obstacle stays active and
            // view-blocking, and Cost keeps its default.
            if (Destroyable != null)
            {
                _halfDurability = Destroyable.Durability / 2f;

                _hpClamps = new[]
                {
                    0, 0.25f * Destroyable.Durability, 0.5f * Destroyable.Durability, 0.75f * Destroyable.Durability
                };

                _healthUpdateStream = Destroyable.Health
                    .AsObservable()
                    .PairWithPrevious()
                    .ProfiledSubscribe((pair) => { UpdateHealth(pair.Item1, pair.Item2); }, "ObstacleData.Destroyable.Health");
                // The cost is set once here so it is valid before any health change arrives.
                Cost.Value = calculateNavigationCost(Destroyable);

            }
        }

        public bool IsViewBlocker { get; private set; }
        public ICasterCollider CasterCollider { get; private set; }
        public IReactiveProperty<float> Cost { get; private set; }
        public IBuffProvider BuffProvider { get; private set; }
        public IDestroyableGeometry Destroyable { get; private set; }
        public float Height { get; private set; }
        public WorldRect Rect { get; private set; }

        public ObstacleTransportData GetTransportData()
        {
            return new ObstacleTransportData
            {
                Active = Active,
                BuffProvider = BuffProvider.ToString(),
                InstanceId = InstanceId,
                Cost = Cost.Value,
                Destroyable = Destroyable.GetTransportData(),
                Flags = (int)_flags,
                RectMin = Rect.Min.ToFloat3(),
                RectMax = Rect.Max.ToFloat3(),
                HalfDurability = _halfDurability,
                CasterCollider = CasterCollider.ToString(),
                IsViewBlocker = IsViewBlocker,
                HpClamps = _hpClamps,
            };
        }

        public bool Active { get; private set; }

        public string InstanceId { get; private set; }

        /// <summary>
        /// An inactive obstacle reports no flags at all. An active one that no longer blocks view
        /// drops only the ViewBlocker flag.
        /// </summary>
        public NavPointFlags Flags => Active
            ? IsViewBlocker ? _flags : _flags.Exclude(NavPointFlags.ViewBlocker)
            : 0;

        public WorldPosition[] GetWorldPoints()
        {
            return _navigationOutline;
        }

        /// <summary>
        /// Forces a notification even when the value is unchanged. The next health change can
        /// overwrite IsViewBlocker again.
        /// </summary>
        public void UpdateIsViewBlockerAndNotify(bool isViewBlocker)
        {
            IsViewBlocker = isViewBlocker;
            SetValueAndForceNotify(this);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (_healthUpdateStream != null) _healthUpdateStream.Dispose();
                _healthUpdateStream = null;
            }
        }

        private void UpdateHealth(float prevHealth, float newHealth)
        {
            var prevHp = ClampHp(prevHealth);
            var newHp = ClampHp(newHealth);
            Cost.Value = _calculateNavigationCost(Destroyable);
            // Example with durability 100: health going from 60 to 55 stays in the 50 band, so no
            // band change occurs. Going from 60 to 45 moves into the 25 band and also drops below
            // half durability, so observers are notified.
            var hasChanges = prevHp != newHp;
            var active = newHealth > 0;
            if (active != Active)
            {
                Active = active;
                hasChanges = true; 
            }
            // The comparison is strict, so health of exactly half durability already stops the
            // obstacle from blocking view.
            var isViewBlocker = newHealth > _halfDurability;
            if (isViewBlocker != IsViewBlocker)
            {
                IsViewBlocker = isViewBlocker;
                hasChanges = true;
            }
            if(hasChanges) SetValueAndForceNotify(this);
        }

        /// <summary>
        /// Returns the highest band bound not above hp. With durability 100, hp 80 gives 75 and hp
        /// 10 gives 0. Negative hp matches no bound and throws.
        /// </summary>
        private float ClampHp(float hp)
        {
            for (var i = _hpClamps.Length - 1; i >= 0; i--)
            {
                var v = _hpClamps[i];
                if (hp >= v) return v;
            }

            throw new InvalidOperationException("Not found hp clamp: " + hp);
        }

        /// <summary>
        /// Returns the nearest outline vertex, not the nearest point on an edge. An empty outline
        /// returns WorldPosition.Zero.
        /// </summary>
        public WorldPosition GetClosestPoint(WorldPosition from)
        {
            var closestDst = float.PositiveInfinity;
            var closest = WorldPosition.Zero;

            for (var i = 0; i < _navigationOutline.Length; i++)
            {
                var dst = WorldPosition.DistanceSqr(from, _navigationOutline[i]);
                if (dst >= closestDst) continue;
                closestDst = dst;
                closest = _navigationOutline[i];
            }

            return closest;
        }
        

        public override string ToString()
        {
            return $"Active: {Active}, CasterCollider: {CasterCollider}, " +
                   $"NavigationOutline: {_navigationOutline}, Rect: {Rect}, Flags: {Flags}";
        }

        public class Light2DCollider : ICasterCollider
        {
            private readonly Vector2[] _lightPoints;

            /// <summary>
            /// Position is the centre of the bounding box, and the points are stored relative to
            /// it. TransformPoint adds Position back to turn a local point into a world point.
            /// </summary>
            public Light2DCollider(WorldPosition[] points, VisionFlags flag)
            {
                Position = WorldRect.BoundingPoints(points).Center.ToVector2();
                Layer = flag.ToUnityLayer();
                _lightPoints = new Vector2[points.Length];
                for (var i = 0; i < points.Length; i++)
                    _lightPoints[i] = points[i].ToVector2() - Position;
            }

            public Vector2 Position { get; private set; }
            public Quaternion Rotation => Quaternion.identity;
            public Vector2[] Points => _lightPoints;
            public int Layer { get; private set; }
            public CasterType Type => CasterType.Polygon;
            public DynamicLight.AxisType Axis => DynamicLight.AxisType.XZ;

            public Vector2 TransformPoint(Vector2 position)
            {
                return Position + position;
            }

            public override string ToString()
            {
                return $"Position: {Position}, Rotation: {Rotation}, Points: {Points}, Layer: {Layer}, Id: {Type}, Axis: {Axis}";
            }
        }
    }
}
