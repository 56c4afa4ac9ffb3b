/*
 * A pooled scene object that gives a navigation obstacle physical colliders. Init sizes two box
 * colliders to the obstacle's footprint and height and shows the object, Free hides it and hands
 * the obstacle back for reuse, and Dispose destroys it. Bullet hits reach the obstacle's buff
 * provider through GetBuffProvider.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Navigation;
using Apocalypse.View.Profiler;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.Model
{
    public class ObstacleObject : ProfiledMonoBehaviour, IReusable<INavObstacle>, IBulletCollider
    {

        [SerializeField] private BoxCollider _bulletHitCollider;
        [SerializeField] private BoxCollider _pushBlockerCollider;

        private IDisposable _costUpdateStream;

        public INavObstacle Obstacle { get; private set; }

        public void Init(INavObstacle obstacle)
        {
            Obstacle = obstacle;

            var points = obstacle.GetWorldPoints();
            var rect = WorldRect.BoundingPoints(points);
            // Bounds are built around the origin and the object is moved to the rect center, so
            // the colliders stay local to the transform: a rect spanning x 2 to 6 becomes -2 to 2,
            // and the object moves to x 4.
            var bounds = rect.Offset(-rect.CenterX, -rect.CenterY).ToBounds(obstacle.Height, true);

            transform.position = rect.Center.ToVector3();
            gameObject.SetActive(true);
            _bulletHitCollider.center = bounds.center;
            _bulletHitCollider.size = bounds.size;

            _pushBlockerCollider.center = bounds.center;
            _pushBlockerCollider.size = bounds.size;

            // Bullets collide only when the obstacle blocks both bullets and view; the push
            // blocker stays off until EnablePushBlocker(true).
            EnableBulletCollider(obstacle.Flags.Match(NavPointFlags.BulletBlocker) && obstacle.Flags.Match(NavPointFlags.ViewBlocker));
            EnablePushBlocker(false);
        }

        public IBuffProvider GetBuffProvider()
        {
            // Valid only between Init and Free, while Obstacle is set.
            return Obstacle.BuffProvider;
        }

        public INavObstacle Free()
        {
            // Obstacle is cleared before the object goes back, so a reused object does not keep
            // the old one; the update stream is released too.
            var obstacle = Obstacle;
            Obstacle = null;
            gameObject.SetActive(false);

            if (_costUpdateStream != null)
            {
                _costUpdateStream.Dispose();
                _costUpdateStream = null;
            }

            return obstacle;
        }

        public void Dispose()
        {
            if (_costUpdateStream != null)
            {
                _costUpdateStream.Dispose();
                _costUpdateStream = null;
            }
            Obstacle = null;
            Destroy(gameObject);
        }

        public void EnableBulletCollider(bool isToEnable)
        {
            _bulletHitCollider.gameObject.SetActive(isToEnable);
        }

        public void EnablePushBlocker(bool isToEnable)
        {
            _pushBlockerCollider.gameObject.SetActive(isToEnable);
        }

        #region Inner Types

        public class Factory : Factory<ObstacleObject>
        {
        }

        public class Pool : ObjectPoolWithContainer<INavObstacle, ObstacleObject, Factory>
        {
            public Pool(Factory factory, GameObject parentContainer) : base(0, 100, factory, parentContainer)
            {
            }
        }

        #endregion
    }
}
