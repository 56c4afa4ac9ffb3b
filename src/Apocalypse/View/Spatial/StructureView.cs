/*
 * Shows a Structure model at its origin and orientation, and collapses it visually when its health
 * runs out. Init can be called again on a reused instance: it replaces the health subscription and
 * reactivates the object, while Free only hides it. Each health change is turned into a fraction
 * of Durability. At zero or below, the object is flattened and every child mesh is swapped for a
 * recoloured copy. The explicit IComponentSkin members forward to the inherited Unity members.
 */
using System;
using Apocalypse.Model.Spatial;
using Apocalypse.Utils;
using Apocalypse.View.Entity;
using Apocalypse.View.Lightning;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Spatial
{
    public class StructureView : ProfiledMonoBehaviour, ISkinResource<Structure>, IComponentSkin
    {
        /// <summary>
        /// Set in the inspector and exposed read-only through PreloadAmount.
        /// </summary>
        [SerializeField]
        protected int ResourcePreloadAmount;

        public int PreloadAmount
        {
            get
            {
                return ResourcePreloadAmount;
            }
        }

        private Structure _model;

        private IDisposable _healthStream;

        public string ResourceId {get; private set;}

        public void Init(string resourceId, Structure model)
        {
            _model = model;
            ResourceId = resourceId;
            transform.position = model.Data.Origin.ToVector3();
            transform.rotation = model.Data.Orientation.ToQuaternion();

            if (Application.isEditor)
            {
                // Editor-only name built from skin id, origin and orientation, so instances can be
                // told apart in the hierarchy.
                name = string.Format("{0} @{1} ({2})", model.Data.SkinId, model.Data.Origin, model.Data.Orientation);
            }

            // A reused instance still holds the previous model's subscription, which must go
            // before subscribing to the new one.
            if (_healthStream != null)
            {
                _healthStream.Dispose();
            }
            // Health is divided by Durability, so 30 health out of 120 reports 0.25.
            _healthStream = model.Health.ObserveOnUpdate()
                                        .ProfiledSubscribe((health) => UpdateView(health / _model.Data.Durability),
                                                "StructureView.model.Health");

            gameObject.SetActive(true);
        }

        private void UpdateView(float healthPercent)
        {
            // Only depleted health changes the view; any positive fraction leaves it untouched.
            if (healthPercent <= 0)
            {
                // Keeps full width and depth but squashes the height to 5%.
                gameObject.transform.localScale = new Vector3(1f, .05f, 1f);
                var lavameshes = transform.GetComponentsInChildren<MeshFilter>();
                foreach (var mesh in lavameshes)
                {
                    // The mesh is shared with every structure of this skin, so a copy is recoloured.
                    mesh.sharedMesh = Instantiate(mesh.sharedMesh);
                    // HueShift is handed over as the colour transform for the copied mesh.
                    VertexLightning.ApplyColorToMesh(mesh.sharedMesh, HueShift);
                }
            }
        }

        private Color HueShift(Color vertexColor)
        {
            float h, s, v;
            Color.RGBToHSV(vertexColor, out h, out s, out v);
            // Scales hue toward 0 and darkens the value by 30% with saturation unchanged. For
            // example, h 0.5 and v 1 become 0.45 and 0.7.
            h *= .9f;
            v *= .7f;
            return Color.HSVToRGB(h, s, v);
        }

        public void Free()
        {
            gameObject.SetActive(false);
        }


        public void Dispose()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// The explicit interface members just return the inherited component members.
        /// </summary>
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
