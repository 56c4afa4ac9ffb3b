using Apocalypse.Model;
using System;
using UniRx;
using UnityEngine;

namespace Apocalypse.View.Lightning
{
    public interface IVertexLightning
    {
        VertexLightningSnapshot CreateLightSnapshot(Mesh mesh, WorldRect worldRect);

        Color OutsideTint { get; }

        bool IsReady { get; }

        Color GetColorAtPoint(Vector3 position);

        void ApplyColorToMesh(Mesh mesh, Func<Vector3, Vector3> localToWorld);

        /// <summary>
        /// Fully qualified UniRx.IObservable avoids clashing with System.IObservable, as both
        /// namespaces are imported.
        /// </summary>
        UniRx.IObservable<Unit> OnRebakeAsObservable();

        void Resize(WorldRect rect);

        void Bake();
    }
}
