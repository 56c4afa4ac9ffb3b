/*
 * Holds raw vertex, UV and triangle arrays and turns them into Unity Mesh objects, either as they
 * are or placed in the world. The placing overloads rotate each vertex about Y, then scale it,
 * then add an offset, and they remap UVs into a sub-rectangle of the texture. Copies of the struct
 * share the three arrays. Clone copies each array so the copy can be changed independently.
 */
using System;
using UnityEngine;

namespace Apocalypse.Data.Geometry
{
  [Serializable]
  public struct MeshData : ICloneable
  {
    public MeshData(Vector3[] vertices, Vector2[] uvs, int[] triangles) : this()
    {
      Vertices = vertices;
      Uvs = uvs;
      Triangles = triangles;
    }

    public Vector3[] Vertices { get; set; }
    public Vector2[] Uvs { get; set; }
    public int[] Triangles { get; set; }

    public Mesh ToMesh()
    {
      return new Mesh
             {
                 vertices = Vertices,
                 uv = Uvs,
                 triangles = Triangles
             };
    }

    /// <summary>
    /// Unit scale, and every vertex color set to white.
    /// </summary>
    public Mesh ToMesh(Vector3 verticesOffset, Rect uvRect, float rotation = 0)
    {
      return new Mesh
      {
          vertices = TranslateVertives(Vertices, verticesOffset, rotation),
          uv = TranslateUvs(Uvs, uvRect),
          triangles = Triangles,
          colors = WhiteColors(Vertices.Length)
      };
    }

    private Color[] WhiteColors(int count)
    {
      var result = new Color[count];
      for (var i = 0; i < count; i++)
      {
        result[i] = Color.white;
      }
      return result;
    }

    private Color32[] RandomColors(int count)
    {
      var result = new Color32[count];
      var bytes = new byte[count*3];
      var random = new System.Random(count.GetHashCode());
      random.NextBytes(bytes);
      for (var i = 0; i < result.Length; ++i)
      {
        result[i] = new Color32(bytes[i], bytes[i+1], bytes[i+2], 1);
      }
      return result;
    }


    public Mesh ToMesh(Vector3 verticesOffset, Vector3 scale, Rect uvRect, float rotation = 0)
    {
      return new Mesh
             {
                 vertices = TranslateVertives(Vertices, scale, verticesOffset, rotation),
                 uv = TranslateUvs(Uvs, uvRect),
                 triangles = Triangles
             };
    }

    private static Vector3[] TranslateVertives(System.Collections.Generic.IList<Vector3> vertices, Vector3 offset, float rotation)
    {
      return TranslateVertives(vertices, Vector3.one, offset, rotation);
    }

    /// <summary>
    /// Each vertex: x and z rotated by rotation degrees about Y, then scaled component-wise, then
    /// offset; rotation 90 turns (1, 0, 0) into (0, 0, 1).
    /// </summary>
    private static Vector3[] TranslateVertives(System.Collections.Generic.IList<Vector3> vertices, Vector3 scale, Vector3 offset, float rotation)
    {
      var result = new Vector3[vertices.Count];
      var degRad = rotation * Mathf.Deg2Rad;
      var cos = Mathf.Cos(degRad);
      var sin = Mathf.Sin(degRad);
      for (var i = 0; i < result.Length; i++)
      {
        var v = vertices[i];
        var x = v.x*cos - v.z*sin;
        var z = v.x*sin + v.z*cos;
        v.x = x;
        v.z = z;
        v.Scale(scale);
        result[i] = v + offset;
      }
      return result;
    }

    /// <summary>
    /// Maps each UV from 0..1 into slice: with slice (0.25, 0, 0.5, 0.5), uv (0.5, 0.5) becomes
    /// (0.5, 0.25).
    /// </summary>
    private static Vector2[] TranslateUvs(System.Collections.Generic.IList<Vector2> uvs, Rect slice)
    {
      var result = new Vector2[uvs.Count];
      for (var i = 0; i < result.Length; i++)
      {
        var uv = uvs[i];
        var x = uv.x * slice.width + slice.x;
        var y = uv.y * slice.height + slice.y;
        result[i] = new Vector2(x, y);
      }
      return result;
    }

    public object Clone()
    {
      return new MeshData(Vertices.Clone() as Vector3[], Uvs.Clone() as Vector2[], Triangles.Clone() as int[]);
    }
  }
}
