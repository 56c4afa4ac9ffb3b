/*
 * Draws a wall for its current health. It takes the mesh and the slot-0 material from the injected
 * WallMeshGenerator. It keeps one material when the mesh has a single submesh, and places or
 * toggles the shadow caster. Construct must have run before UpdateView, because UpdateView uses
 * the generator and the geometry settings.
 */
using System;
using Apocalypse.Utils;
using Apocalypse.View;
using Apocalypse.View.Lightning;
using Apocalypse.View.Utils;
using Zenject;
using UnityEngine;
using Apocalypse.NetClient.Models.Settings;

namespace Apocalypse.View.Spatial
{
    public class WallView : WallViewBase
    {
        protected WallMeshGenerator WallMeshGenerator;

        [SerializeField]
        private MeshRenderer MeshRenderer;

        [SerializeField]
        private MeshFilter VisualMesh;

        [SerializeField]
        private MeshFilter ShadowCasterMesh;

        private MeshFilter _meshFilter;

        private LevelGeometrySettings _levelGeometrySettings;
        private LightReciever _lightReciever;

        [Inject]
        public void Construct(WallMeshGenerator meshGenerator, LevelGeometrySettings levelGeometrySettings)
        {
            _levelGeometrySettings = levelGeometrySettings;
            WallMeshGenerator = meshGenerator;
            // The light receiver may be absent, which is why UpdateView checks it for null.
            _lightReciever = GetComponentInChildren<LightReciever>();
        }

        protected override void UpdateView(float healthPercent)
        {
            var mesh = WallMeshGenerator.GetMeshForWall(Wall.Data, healthPercent);
            VisualMesh.sharedMesh = mesh;

            // sharedMaterials returns an array, so the edited array must be assigned back to take
            // effect.
            var materials = MeshRenderer.sharedMaterials;
            // If the generator has no material for this wall type, the material already in slot 0
            // stays.
            materials[0] = WallMeshGenerator.GetSharedMaterial(Wall.Data.Type) ?? materials[0];
            MeshRenderer.sharedMaterials = materials;

            // With a single submesh only the first material is used. A renderer holding two
            // materials is cut down to one.
            if (mesh.subMeshCount == 1)
            {
                var list = MeshRenderer.sharedMaterials;
                Array.Resize(ref list, 1);
                MeshRenderer.sharedMaterials = list;
            }

            if (ShadowCasterMesh != null)
            {
                // Outside walls shift the shadow caster by half the outside thickness; a thickness
                // of 0.3 gives x = 0.15. The height is fixed at 0.5.
                ShadowCasterMesh.transform.localPosition = new Vector3(Wall.Data.IsOutside ? _levelGeometrySettings.OutsideWallThickness / 2f : 0f, .5f, 0f);
                // The shadow is shown only while the wall's obstacle is active.
                ShadowCasterMesh.gameObject.SetActive(Wall.Obstacle.Active);
            }

            if (_lightReciever != null)
            {
                _lightReciever.ApplyLightning();
            }
        }
    }
}
