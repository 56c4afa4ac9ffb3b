/*
 * Enables the serialized resource part as soon as dependency injection calls Construct with a
 * generator.
 */
using Apocalypse.Model.Entity;
using Apocalypse.View.Profiler;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class ResourceSkin : ProfiledMonoBehaviour
    {
        [SerializeField]
        protected GameObject ResourcePart;

        [Inject]
        public void Construct(ResourceGenerator resource)
        {
            ResourcePart.SetActive(true);
        }
    }
}
