/*
 * A pooled UX marker. Init records its resource id, restarts any particle system on the same
 * GameObject and activates it; Free stops the particles and deactivates it. PreloadAmount passes
 * the serialized preload count to the pool.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class UxEffectView : ProfiledMonoBehaviour, ISkinResource<IVisualizableAction>
    {
        [SerializeField] 
        protected int ResourcePreloadAmount;

        private ParticleSystem _particleSystem;

        public string ResourceId { get; private set; }
        public int PreloadAmount { get { return ResourcePreloadAmount;} }

        public void Init(string resourceId, IVisualizableAction action)
        {
            ResourceId = resourceId;

            // Looked up again on each Init, and only on this GameObject, not on its children.
            _particleSystem = GetComponent<ParticleSystem>();
            if (_particleSystem != null)
            {
                // Stopping before playing restarts the system from its beginning when a pooled
                // instance is reused.
                _particleSystem.Stop(true);
                _particleSystem.Play(true);
            }

            gameObject.SetActive(true);
        }

        public void Free()
        {
            if (_particleSystem != null)
            {
                _particleSystem.Stop(true);
            }
            gameObject.SetActive(false);
        }

        public Component Component {
            get {
                return this;
            }
        }

    }
}
