// Stand-in for the Unity engine: renderers, mesh filter, lights and particle systems; they keep their values and draw nothing.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _sharedMaterials;
        private bool _instanced;

        public bool enabled { get; set; } = true;

        // A fresh renderer holds one blank material, as the editor would have wired.
        public Material[] sharedMaterials
        {
            get => (Material[])Slots().Clone();
            set
            {
                _sharedMaterials = (Material[])(value ?? new Material[0]).Clone();
                _instanced = false;
            }
        }

        public Material sharedMaterial
        {
            get => Slots().Length > 0 ? Slots()[0] : null;
            set
            {
                Material[] slots = Slots();
                if (slots.Length == 0)
                {
                    _sharedMaterials = new[] { value };
                }
                else
                {
                    slots[0] = value;
                }
            }
        }

        // Reading material or materials gives this renderer its own copies, as Unity does.
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    Material[] slots = Slots();
                    for (int i = 0; i < slots.Length; i++)
                    {
                        slots[i] = slots[i] == null ? null : new Material(slots[i]);
                    }
                    _instanced = true;
                }
                return (Material[])Slots().Clone();
            }
            set => sharedMaterials = value;
        }

        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set => sharedMaterial = value;
        }

        private Material[] Slots()
        {
            return _sharedMaterials ?? (_sharedMaterials = new[] { new Material((Shader)null) });
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;

        public float widthMultiplier { get; set; } = 1f;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Gradient colorGradient { get; set; }

        public int numPositions
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, value);
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh _mesh;

        public Mesh sharedMesh
        {
            get => _mesh;
            set => _mesh = value;
        }

        public Mesh mesh
        {
            // Returns the shared mesh itself and creates an empty one only when none is set, while
            // Unity copies an assigned shared mesh on the first read, so here edits reach every
            // other holder of that mesh.
            get => _mesh ?? (_mesh = new Mesh());
            set => _mesh = value;
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool loop
            {
                get => _system._loop;
                set => _system._loop = value;
            }

            public float duration => _system._duration;
        }

        private bool _loop = true;
        private float _duration = 5f;

        public MainModule main => new MainModule(this);

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren)
            {
                ForChildren(p => p.isPlaying = true);
            }
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            if (withChildren)
            {
                ForChildren(p => p.isPlaying = false);
            }
        }

        /// <summary>
        /// Does nothing here, while Unity's Clear removes all live particles, also from the
        /// children when withChildren is true.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }

        private void ForChildren(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                action(p);
            }
        }
    }
}
