/*
 * Binds a reusable view to a Wall model for a pool. Init places it, subscribes to health, draws at
 * once and activates it. Free hides it, drops the subscription and returns the model. Dispose
 * destroys the object. Subclasses supply the drawing by overriding UpdateView, which takes health
 * divided by Durability.
 */
using System;
using UnityEngine;
using Apocalypse.Data;
using Apocalypse.Model.Spatial;
using Apocalypse.Utils;
using Apocalypse.View.Utils;
using UniRx;
using Apocalypse.View.Profiler;

namespace Apocalypse.View.Spatial
{
    public class WallViewBase : ProfiledMonoBehaviour, IReusable<Wall>
    {
        protected Wall Wall;

        private IDisposable _healthStream;

        public void Dispose()
        {
            if (_healthStream != null)
            {
                _healthStream.Dispose();
            }

            // Destroy is not allowed outside play mode, so in the editor the object is removed
            // with DestroyImmediate.
            if (Application.isPlaying)
            {
                Destroy(gameObject);
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }

        public void Init(Wall wall)
        {
            Wall = wall;
            transform.position = wall.CenterPosition.ToVector3();
            transform.rotation = wall.Data.Direction.ToQuaternion();

            if (_healthStream != null)
            {
                _healthStream.Dispose();
            }
            // AddTo also ends the subscription when this GameObject is destroyed.
            _healthStream = Wall.Health.ObserveOnUpdate()
                                       .ProfiledSubscribe(health => UpdateView(health / wall.Data.Durability), "WallView.UpdateView")
                                       .AddTo(this);

            if (Application.isEditor)
            {
                name = Wall.ToString();
            }

            // Draws right away so the view is correct before any health change. For example, 50
            // health out of 200 durability passes 0.25.
            UpdateView(wall.Health.Value / wall.Data.Durability);

            gameObject.SetActive(true);
        }

        public Wall Free()
        {
            gameObject.SetActive(false);

            if (_healthStream != null)
            {
                _healthStream.Dispose();
                _healthStream = null;
            }

            // The model is handed back to the caller and the view's reference to it is cleared.
            Wall returningWall = Wall;
            Wall = null;

            return returningWall;
        }

        protected virtual void UpdateView(float healthPercent)
        {
        }
    }
}
