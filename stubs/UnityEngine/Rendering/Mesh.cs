// Stand-in for the Unity engine: Mesh and CombineInstance; the mesh data is kept and combined for real, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }

        public int subMeshIndex { get; set; }

        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector4[] _tangents = new Vector4[0];
        private Vector2[] _uv = new Vector2[0];
        private Color[] _colors = new Color[0];
        private List<int[]> _subMeshes = new List<int[]> { new int[0] };
        private Bounds _bounds;

        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set
            {
                _vertices = (Vector3[])(value ?? new Vector3[0]).Clone();
                UpdateBounds();
            }
        }

        public Vector3[] normals
        {
            get => (Vector3[])_normals.Clone();
            set => _normals = (Vector3[])(value ?? new Vector3[0]).Clone();
        }

        public Vector4[] tangents
        {
            get => (Vector4[])_tangents.Clone();
            set => _tangents = (Vector4[])(value ?? new Vector4[0]).Clone();
        }

        public Vector2[] uv
        {
            get => (Vector2[])_uv.Clone();
            set => _uv = (Vector2[])(value ?? new Vector2[0]).Clone();
        }

        public Color[] colors
        {
            get => (Color[])_colors.Clone();
            set => _colors = (Color[])(value ?? new Color[0]).Clone();
        }

        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                _subMeshes.ForEach(all.AddRange);
                return all.ToArray();
            }
            // The indices are stored with no check against the vertex count, while Unity logs an
            // error and refuses triangles that point past the vertices.
            set => _subMeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() };
        }

        public int vertexCount => _vertices.Length;

        public int subMeshCount
        {
            get => _subMeshes.Count;
            set
            {
                while (_subMeshes.Count < value)
                {
                    _subMeshes.Add(new int[0]);
                }
                _subMeshes.RemoveRange(value, _subMeshes.Count - value);
            }
        }

        public Bounds bounds
        {
            get => _bounds;
            set => _bounds = value;
        }

        private void UpdateBounds()
        {
            _bounds = new Bounds(_vertices.Length > 0 ? _vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in _vertices)
            {
                _bounds.Encapsulate(v);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            // A submesh index at or beyond subMeshCount throws ArgumentOutOfRangeException from
            // the list here, while Unity logs an error and returns an empty array.
            return (int[])_subMeshes[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= _subMeshes.Count)
            {
                subMeshCount = submesh + 1;
            }
            _subMeshes[submesh] = (int[])triangles.Clone();
        }

        public void Clear()
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _tangents = new Vector4[0];
            _uv = new Vector2[0];
            _colors = new Color[0];
            _subMeshes = new List<int[]> { new int[0] };
            _bounds = new Bounds();
        }

        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[_vertices.Length];
            foreach (int[] tris in _subMeshes)
            {
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    Vector3 a = _vertices[tris[i]];
                    Vector3 face = Vector3.Cross(_vertices[tris[i + 1]] - a, _vertices[tris[i + 2]] - a);
                    n[tris[i]] += face;
                    n[tris[i + 1]] += face;
                    n[tris[i + 2]] += face;
                }
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            _normals = n;
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector3> normals = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<Color> colors = new List<Color>();
            List<int[]> subMeshes = new List<int[]>();
            List<int> merged = new List<int>();
            bool hasNormals = false, hasUv = false, hasColors = false;
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null)
                {
                    continue;
                }
                int offset = vertices.Count;
                hasNormals |= m._normals.Length > 0;
                hasUv |= m._uv.Length > 0;
                hasColors |= m._colors.Length > 0;
                foreach (Vector3 v in m._vertices)
                {
                    vertices.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
                }
                for (int i = 0; i < m._vertices.Length; i++)
                {
                    normals.Add(i < m._normals.Length ? (useMatrices ? ci.transform.MultiplyVector(m._normals[i]).normalized : m._normals[i]) : Vector3.zero);
                    uv.Add(i < m._uv.Length ? m._uv[i] : Vector2.zero);
                    colors.Add(i < m._colors.Length ? m._colors[i] : Color.white);
                }
                int[] tris = (int[])m._subMeshes[ci.subMeshIndex].Clone();
                for (int i = 0; i < tris.Length; i++)
                {
                    tris[i] += offset;
                }
                if (mergeSubMeshes)
                {
                    merged.AddRange(tris);
                }
                else
                {
                    subMeshes.Add(tris);
                }
            }
            _vertices = vertices.ToArray();
            UpdateBounds();
            _normals = hasNormals ? normals.ToArray() : new Vector3[0];
            _uv = hasUv ? uv.ToArray() : new Vector2[0];
            _colors = hasColors ? colors.ToArray() : new Color[0];
            // Tangents are always dropped here, even when every source mesh has them, while
            // Unity's CombineMeshes carries them into the combined mesh.
            _tangents = new Vector4[0];
            _subMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : subMeshes;
            if (_subMeshes.Count == 0)
            {
                _subMeshes.Add(new int[0]);
            }
        }
    }
}
