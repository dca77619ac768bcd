// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using System;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Finds whether two fixtures touch, and how.
    internal static class Collision
    {
        //! A gap up to this wide still counts as touching, so that a body pushed out to rest
        //! against another stays in contact on the next step.
        internal const float Slop = 0.005f;

        internal static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        //! If the fixtures touch, gives the unit normal from a to b, one world contact point
        //! (midway between the surfaces) and the separation (negative when they overlap).
        internal static bool Collide(Fixture a, Fixture b, out Vector2 normal, out Vector2 point, out float separation)
        {
            normal = Vector2.Zero;
            point = Vector2.Zero;
            separation = 0;
            Shape sa = a.GetShape();
            Shape sb = b.GetShape();
            Body ba = a.GetBody();
            Body bb = b.GetBody();
            float reach = sa.ComputeBoundingRadius() + sb.ComputeBoundingRadius() + Slop;
            if (Vector2.DistanceSquared(ba.Position, bb.Position) > reach * reach)
            {
                return false;
            }
            if (sa is PolygonShape pa && sb is PolygonShape pb)
            {
                return _Polygons(pa, ba, pb, bb, out normal, out point, out separation);
            }
            if (sa is PolygonShape pa2)
            {
                return _PolygonCircle(pa2, ba, sb._radius, bb.Position, out normal, out point, out separation);
            }
            if (sb is PolygonShape pb2)
            {
                bool hit = _PolygonCircle(pb2, bb, sa._radius, ba.Position, out normal, out point, out separation);
                normal = -normal;
                return hit;
            }
            Vector2 d = bb.Position - ba.Position;
            float dist = d.Length();
            separation = dist - sa._radius - sb._radius;
            normal = dist > 1e-6f ? d / dist : Vector2.UnitY;
            point = ba.Position + normal * (sa._radius + 0.5f * separation);
            return separation <= Slop;
        }

        //! Circle of radius r centred at c against a polygon; the normal points to the circle.
        private static bool _PolygonCircle(PolygonShape poly, Body body, float r, Vector2 c, out Vector2 normal, out Vector2 point, out float separation)
        {
            normal = Vector2.Zero;
            point = Vector2.Zero;
            separation = 0;
            Vector2[] v = poly._vertices;
            Vector2 local = body.GetLocalPoint(c);
            int face = 0;
            float face_separation = float.MinValue;
            for (int i = 0; i < v.Length; i++)
            {
                float s = Vector2.Dot(poly._normals[i], local - v[i]);
                if (s > face_separation)
                {
                    face_separation = s;
                    face = i;
                }
            }
            if (face_separation > r + Slop)
            {
                return false;
            }
            Vector2 local_normal = poly._normals[face];
            separation = face_separation - r;
            if (face_separation > 0)
            {
                // The centre is outside: measure from the nearest point of the outline, taking the
                // edge's own normal when that point lies inside an edge.
                float best = float.MaxValue;
                Vector2 nearest = Vector2.Zero;
                for (int i = 0; i < v.Length; i++)
                {
                    Vector2 e = v[(i + 1) % v.Length] - v[i];
                    float t = MathHelper.Clamp(Vector2.Dot(local - v[i], e) / e.LengthSquared(), 0, 1);
                    Vector2 q = v[i] + t * e;
                    if (Vector2.DistanceSquared(q, local) < best)
                    {
                        best = Vector2.DistanceSquared(q, local);
                        nearest = q;
                        face = t > 0 && t < 1 ? i : -1;
                    }
                }
                if (face >= 0)
                {
                    local_normal = poly._normals[face];
                    separation = Vector2.Dot(local_normal, local - v[face]) - r;
                }
                else
                {
                    float dist = MathF.Sqrt(best);
                    separation = dist - r;
                    if (dist > 1e-6f)
                    {
                        local_normal = (local - nearest) / dist;
                    }
                }
                if (separation > Slop)
                {
                    return false;
                }
            }
            normal = body.Rotate(local_normal);
            point = c - normal * (r + 0.5f * separation);
            return true;
        }

        //! Separating axes over both polygons' edge normals, then the incident edge clipped to the
        //! reference face; the point is the mean of the clipped points that touch.
        private static bool _Polygons(PolygonShape pa, Body ba, PolygonShape pb, Body bb, out Vector2 normal, out Vector2 point, out float separation)
        {
            normal = Vector2.Zero;
            point = Vector2.Zero;
            separation = 0;
            Vector2[] va, na, vb, nb;
            _ToWorld(pa, ba, out va, out na);
            _ToWorld(pb, bb, out vb, out nb);
            int edge_a, edge_b;
            float sep_a = _MaxSeparation(va, na, vb, out edge_a);
            float sep_b = _MaxSeparation(vb, nb, va, out edge_b);
            if (sep_a > Slop || sep_b > Slop)
            {
                return false;
            }
            bool flip = sep_b > sep_a + 0.1f * Slop;
            Vector2[] rv = flip ? vb : va;
            Vector2[] iv = flip ? va : vb;
            Vector2[] inn = flip ? na : nb;
            int edge = flip ? edge_b : edge_a;
            Vector2 n = flip ? nb[edge] : na[edge];
            Vector2 v1 = rv[edge];
            Vector2 v2 = rv[(edge + 1) % rv.Length];
            int k = 0;
            for (int i = 1; i < inn.Length; i++)
            {
                if (Vector2.Dot(inn[i], n) < Vector2.Dot(inn[k], n))
                {
                    k = i;
                }
            }
            Vector2 p1 = iv[k];
            Vector2 p2 = iv[(k + 1) % iv.Length];
            Vector2 tangent = Vector2.Normalize(v2 - v1);
            if (!_Clip(ref p1, ref p2, -tangent, -Vector2.Dot(tangent, v1)) || !_Clip(ref p1, ref p2, tangent, Vector2.Dot(tangent, v2)))
            {
                return false;
            }
            int count = 0;
            separation = float.MaxValue;
            foreach (Vector2 p in new Vector2[] { p1, p2 })
            {
                float s = Vector2.Dot(n, p - v1);
                if (s <= Slop)
                {
                    point += p - 0.5f * s * n;
                    separation = Math.Min(separation, s);
                    count++;
                }
            }
            if (count == 0)
            {
                return false;
            }
            point /= count;
            normal = flip ? -n : n;
            return true;
        }

        private static void _ToWorld(PolygonShape poly, Body body, out Vector2[] vertices, out Vector2[] normals)
        {
            vertices = new Vector2[poly._vertices.Length];
            normals = new Vector2[poly._vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = body.GetWorldPoint(poly._vertices[i]);
                normals[i] = body.Rotate(poly._normals[i]);
            }
        }

        //! The largest, over the edges of polygon 1, of how far polygon 2 lies beyond that edge.
        private static float _MaxSeparation(Vector2[] v1, Vector2[] n1, Vector2[] v2, out int edge)
        {
            float max = float.MinValue;
            edge = 0;
            for (int i = 0; i < v1.Length; i++)
            {
                float min = float.MaxValue;
                foreach (Vector2 p in v2)
                {
                    min = Math.Min(min, Vector2.Dot(n1[i], p - v1[i]));
                }
                if (min > max)
                {
                    max = min;
                    edge = i;
                }
            }
            return max;
        }

        //! Keeps the part of segment p1-p2 where Dot(dir, p) <= offset; false if none is left.
        private static bool _Clip(ref Vector2 p1, ref Vector2 p2, Vector2 dir, float offset)
        {
            float d1 = Vector2.Dot(dir, p1) - offset;
            float d2 = Vector2.Dot(dir, p2) - offset;
            if (d1 > 0 && d2 > 0)
            {
                return false;
            }
            if (d1 > 0)
            {
                p1 += (p2 - p1) * (d1 / (d1 - d2));
            }
            else if (d2 > 0)
            {
                p2 += (p1 - p2) * (d2 / (d2 - d1));
            }
            return true;
        }
    }
}
