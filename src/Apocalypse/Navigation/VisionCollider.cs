using Apocalypse.Data;
using Apocalypse.View.Profiler;
using Light2D.Core;
using UnityEngine;
using Zenject;

namespace Apocalypse.Navigation
{
    /// <summary>
    /// A pooled 2D collider that gives a light caster's outline to the physics queries of sight,
    /// on the caster's vision layer.
    /// </summary>
    public class VisionCollider : ProfiledMonoBehaviour, IReusable<ICasterCollider>
    {
        [SerializeField] private PolygonCollider2D _collider;

        public ICasterCollider Caster { get; private set; }

        public Collider2D GetCollider2D()
        {
            return _collider;
        }

        /// <summary>
        /// The caster's plane position becomes the 2D position; its points stay relative to it.
        /// </summary>
        public void Init(ICasterCollider caster)
        {
            Caster = caster;
            transform.position = new Vector3(caster.Position.x, caster.Position.y, 0f);
            transform.rotation = caster.Rotation;
            _collider.points = caster.Points;
            gameObject.layer = caster.Layer;
            _collider.gameObject.layer = caster.Layer;
            gameObject.SetActive(true);
        }

        public ICasterCollider Free()
        {
            var caster = Caster;
            Caster = null;
            gameObject.SetActive(false);
            return caster;
        }

        public void Dispose()
        {
            Caster = null;
            Destroy(gameObject);
        }

        public class Factory : Factory<VisionCollider>
        {
        }
    }

    /// <summary>
    /// The vision colliders, kept under one parent object; the pool starts empty and keeps up to
    /// 200 freed colliders.
    /// </summary>
    public class VisionColliderPool : ObjectPoolWithContainer<ICasterCollider, VisionCollider, VisionCollider.Factory>
    {
        public VisionColliderPool(VisionCollider.Factory factory, GameObject parentContainer) : base(0, 200, factory, parentContainer)
        {
        }
    }
}
