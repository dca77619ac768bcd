// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using System;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! A convex polygon in the body's local coordinates.
    public class PolygonShape : Shape
    {
        //! Vertices with a positive signed area (counter-clockwise with y up).
        internal Vector2[] _vertices = new Vector2[0];
        //! Outward unit normal of the edge from vertex i to vertex i + 1.
        internal Vector2[] _normals = new Vector2[0];

        //! Takes the first count vertices of a convex polygon, in either winding.
        public void Set(Vector2[] vertices, int count)
        {
            _vertices = new Vector2[count];
            Array.Copy(vertices, _vertices, count);
            if (ComputeArea() < 0)
            {
                Array.Reverse(_vertices);
            }
            _normals = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                Vector2 edge = _vertices[(i + 1) % count] - _vertices[i];
                _normals[i] = Vector2.Normalize(new Vector2(edge.Y, -edge.X));
            }
        }

        internal override float ComputeArea()
        {
            float area = 0;
            for (int i = 0; i < _vertices.Length; i++)
            {
                area += 0.5f * Collision.Cross(_vertices[i], _vertices[(i + 1) % _vertices.Length]);
            }
            return area;
        }

        internal override float ComputeInertia()
        {
            // Sum over the triangles (origin, a, b): area / 6 * (a.a + a.b + b.b).
            float inertia = 0;
            for (int i = 0; i < _vertices.Length; i++)
            {
                Vector2 a = _vertices[i];
                Vector2 b = _vertices[(i + 1) % _vertices.Length];
                float area = 0.5f * Collision.Cross(a, b);
                inertia += area / 6.0f * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
            }
            return inertia;
        }

        internal override float ComputeBoundingRadius()
        {
            float radius = 0;
            foreach (Vector2 v in _vertices)
            {
                radius = Math.Max(radius, v.Length());
            }
            return radius;
        }
    }
}
