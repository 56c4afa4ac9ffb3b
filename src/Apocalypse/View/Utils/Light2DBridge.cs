/*
 * Lets a DynamicLight query shadow-caster colliders through an injected IColliderProvider.
 * Collider and raycast queries, and adding or removing colliders, are forwarded to that provider.
 * Each update, the light's MeshRenderer is enabled only while the provider reports Enabled and the
 * light is rendering. The components are fetched, and OnUpdate is handed to the inherited Update
 * member, only in Construct.
 */
using Apocalypse.Model;
using Apocalypse.View.Profiler;
using Light2D.Core;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Utils
{
    [RequireComponent(typeof(DynamicLight))]
    [RequireComponent(typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public class Light2DBridge : ProfiledMonoBehaviour, IColliderProvider
    {
        private DynamicLight _light;
        private IColliderProvider _provider;
        private MeshRenderer _renderer;

        public bool Enabled
        {
            get { return enabled; }
        }

        public ICasterCollider[] GetColliders(Vector2 position, DynamicLight.AxisType axis, float radius, LayerMask layer)
        {
            // With no provider there is nothing to cast shadows: queries return an empty array,
            // and the raycast returns positionTo as if unobstructed.
            return _provider != null ? _provider.GetColliders(position, axis, radius, layer) : new ICasterCollider[0];
        }

        public Vector2 GetRaycastPoint(Vector2 positionFrom, Vector2 positionTo, DynamicLight.AxisType axis, float distance, LayerMask layer)
        {
            return _provider != null
                ? _provider.GetRaycastPoint(positionFrom, positionTo, axis, distance, layer)
                : positionTo;
        }

        public void AddCollider(ICasterCollider casterCollider)
        {
            _provider.AddCollider(casterCollider);
        }

        public bool RemoveCollider(ICasterCollider casterCollider)
        {
            return _provider.RemoveCollider(casterCollider);
        }

        public void SetNavigationArea(WorldRect navRect)
        {
        }
        
        
        [Zenject.Inject]
        public void Construct(IColliderProvider provider)
        {
            _provider = provider;
            _light = GetComponent<DynamicLight>();
            _renderer = GetComponent<MeshRenderer>();

            Update = OnUpdate;
        }

        public void OnUpdate()
        {
            if (_provider != null)
            {
                _renderer.enabled = _provider.Enabled && _light.IsRendering;
            }
        }
    }
}
