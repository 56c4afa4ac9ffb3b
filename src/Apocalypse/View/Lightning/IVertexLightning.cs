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
        /// Fully qualified System.IObservable, the type UniRx works on, as both
        /// namespaces are imported.
        /// </summary>
        System.IObservable<Unit> OnRebakeAsObservable();

        void Resize(WorldRect rect);

        void Bake();
    }
}
