/*
 * Holds a reusable vertex list and two flags, His and Lows, which Clear resets along with the
 * list. Add leaves each vertex's Location at its default, LeftEndPoint. Sort orders the list with
 * LightCollider.Comparer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Light2D.Core {
    public class VerticeData {
        public bool His;
        public bool Lows;


        internal VerticeData() {
            Lows = His = false;
            Verts = new List<Vertex>();
        }
        public List<Vertex> Verts { get; protected set; }
        internal int Count { get { return Verts.Count; } }
        internal Vertex this[int index] { get { return Verts[index]; } }
        internal void Clear() { Lows = His = false; Verts.Clear(); }
        internal void Add(Vector2 pos, bool endpoint, float angle) {
            Verts.Add(new Vertex { Pos = pos, Endpoint = endpoint, Angle = angle });
        }

        internal void Sort() {
            Verts.Sort(LightCollider.Comparer);
        }
    }
}
