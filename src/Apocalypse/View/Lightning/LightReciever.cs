/*
 * Bakes the shared vertex lighting into the vertex colours of a set of meshes. After injection it
 * waits for the lighting's rebake signal, which is handled on the update loop. On the first rebake
 * that finds the lighting ready, it writes colours into each mesh and drops the subscription, so
 * later rebakes are ignored.
 */
using System;
using Apocalypse.Services;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using Apocalypse.View.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Lightning
{
    public class LightReciever : ProfiledMonoBehaviour
    {
        private IVertexLightning _lightning;
        private IDisposable _rebakeStream;

        [SerializeField] protected MeshFilter[] Meshes;
        [SerializeField] protected bool CloneMeshes = true;

        protected void Awake()
        {
            // With no meshes assigned in the inspector, every MeshFilter on this object and its
            // children is used.
            if ( Meshes.Length == 0 )
                Meshes = GetComponentsInChildren<MeshFilter>();
        }

        [Inject]
        public void PostInject(IVertexLightning lightning)
        {
            _lightning = lightning;

            _rebakeStream = _lightning.OnRebakeAsObservable()
                .ObserveOnUpdate()
                .ProfiledSubscribe(_ =>
                {
                    ApplyLightning();
                }, "LightReciever.OnRebakeAsObservable");
        }

        internal void ApplyLightning()
        {
            if (!_lightning.IsReady)
                return;

            // Unsubscribing after the first successful pass makes the bake one-shot; a call while
            // IsReady is false keeps waiting.
            if (_rebakeStream != null)
            {
                _rebakeStream.Dispose();
                _rebakeStream = null;
            }

            foreach (var sharedMesh in Meshes)
            {
                if (sharedMesh == null || sharedMesh.sharedMesh == null)
                    continue;

                // Cloning keeps the colour write off the shared mesh asset.
                var mesh = CloneMeshes ? MeshGenerator.Clone(sharedMesh.sharedMesh) : sharedMesh.sharedMesh;
                // TransformPoint maps each vertex to world space, where the lighting grid is
                // indexed.
                _lightning.ApplyColorToMesh(mesh, sharedMesh.transform.TransformPoint);

                sharedMesh.mesh = mesh;
            }
        }

        protected override void OnDestroy()
        {
            if (_rebakeStream != null)
            {
                _rebakeStream.Dispose();
            }
            _rebakeStream = null;
            _lightning = null;
            Meshes = null;
            base.OnDestroy();
        }
    }
}
