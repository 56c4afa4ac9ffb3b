using System;
using UnityEngine;

using System.Collections.Generic;

namespace Light2D.Core {
    public class Vertex {
        public float Angle;
        public bool Endpoint;
        public LocationType Location;
        public Vector2 Pos;

        // Always start endpoints to the left. A single that starts in the same angle as a previous end point MUST be at a
        // higher angle than that endpoint so that any single casts before the end point's angle is passed; likewise, a
        // single that ends on the same angle as an endpoint MUST be ordered lower than that endpoint.
        public enum LocationType {
            LeftEndPoint, RightEndPoint, Single
        };

        /************* Comparison ************/

        // Compares the angles of two vertices.
        public class Comparer : IComparer<Vertex> {
            /// <summary>
            /// Sorts descending, so the larger Angle comes first. float.Epsilon is the smallest
            /// positive float, so only identical angles return 0. Location is not consulted.
            /// </summary>
            public int Compare(Vertex x, Vertex y) {
                if (x.Angle < y.Angle)
                    return 1;
                if (Math.Abs(x.Angle - y.Angle) > float.Epsilon)
                    return -1;
                return 0;
            }
        }
    }
}
