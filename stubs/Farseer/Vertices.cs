// Stand-in for Farseer Physics 2's Vertices: a convex polygon traced from a picture.
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        public Vertices(IEnumerable<Vector2> vertices) : base(vertices)
        {
        }

        /// <summary>
        /// Outlines the pixels whose alpha is above zero by their convex hull, corner to corner.
        /// </summary>
        public static Vertices CreatePolygon(uint[] data, int width, int height)
        {
            // Gives the convex hull in this stub. Farseer traces the outline itself, which may be
            // concave.
            List<Vector2> points = new List<Vector2>();
            for (int y = 0; y < height; y++)
            {
                int[] opaque = Enumerable.Range(0, width).Where(x => data[y * width + x] >> 24 > 0).ToArray();
                if (opaque.Length == 0)
                    continue;
                foreach (int x in new[] { opaque.First(), opaque.Last() + 1 })
                {
                    points.Add(new Vector2(x, y));
                    points.Add(new Vector2(x, y + 1));
                }
            }
            // Andrew's monotone chain; collinear points are dropped.
            points = points.Distinct().OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            Vertices hull = new Vertices();
            foreach (List<Vector2> chain in new[] { points, Enumerable.Reverse(points).ToList() })
            {
                int start = hull.Count;
                foreach (Vector2 p in chain)
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            return hull;
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        public float GetArea()
        {
            float area = 0;
            for (int i = 0; i < Count; i++)
                area += Cross(new Vector2(0, 0), this[i], this[(i + 1) % Count]) / 2;
            return area;
        }

        public Vector2 GetCentroid()
        {
            float x = 0, y = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                float cross = Cross(new Vector2(0, 0), a, b);
                x += (a.X + b.X) * cross;
                y += (a.Y + b.Y) * cross;
            }
            float area6 = GetArea() * 6;
            return new Vector2(x / area6, y / area6);
        }

        /// <summary>
        /// Moment of inertia of a unit mass spread over the polygon, about its centroid.
        /// </summary>
        public float GetMomentOfInertia()
        {
            Vector2 c = GetCentroid();
            float sum = 0, crossSum = 0;
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i] - c, b = this[(i + 1) % Count] - c;
                float cross = Math.Abs(Cross(new Vector2(0, 0), a, b));
                sum += cross * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
                crossSum += cross;
            }
            return sum / (6 * crossSum);
        }
    }
}
