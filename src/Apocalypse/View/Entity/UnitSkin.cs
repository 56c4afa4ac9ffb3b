/*
 * A minimal unit skin with no behaviour of its own. It records the resource id it was loaded for
 * and exposes its Unity transform, object and components through IComponentSkin.
 */
using Apocalypse.Model.Entity;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Entity
{
    [RequireComponent(typeof(BoxCollider))]
    public class UnitSkin : ProfiledMonoBehaviour, ISkinResource<Unit>, IComponentSkin
    {
        public string ResourceId { get; private set; }

        /// <summary>
        /// Never set here, so it stays 0.
        /// </summary>
        public int PreloadAmount { get; private set; }

        public void Init(string resourceId, Unit model)
        {
            ResourceId = resourceId;
        }

        /// <summary>
        /// Nothing to release, since Init only stores the id.
        /// </summary>
        public void Free()
        {
        }

        Transform IComponentSkin.transform
        {
            get
            {
                return transform;
            }
        }

        GameObject IComponentSkin.gameObject
        {
            get
            {
                return gameObject;
            }
        }

        TType IComponentSkin.GetComponent<TType>()
        {
            return GetComponent<TType>();
        }
    }
}
