// Stand-in for Farseer Physics 2's simulator: integrates forces, finds overlapping convex polygons
// (separating axis test), calls their collision handlers and pushes the bodies apart.
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        internal List<Body> bodies = new List<Body>();
        internal List<Geom> geoms = new List<Geom>();
        private Vector2 gravity;

        public PhysicsSimulator(Vector2 gravity)
        {
            this.gravity = gravity;
        }

        public void Update(float dt)
        {
            bodies.RemoveAll(b => b.IsDisposed);
            geoms.RemoveAll(g => g.IsDisposed || g.Body.IsDisposed);
            foreach (Body body in bodies)
            {
                if (body.Enabled && !body.IsStatic)
                {
                    body.LinearVelocity += (body.force * (1 / body.Mass) + gravity) * dt;
                    body.AngularVelocity += body.torque / (body.Mass * body.momentOfInertiaPerMass) * dt;
                    body.Position += body.LinearVelocity * dt;
                    body.Rotation = (float)((body.Rotation + body.AngularVelocity * dt) % (2 * Math.PI) + 2 * Math.PI) % (float)(2 * Math.PI);
                }
                body.force = new Vector2(0, 0);
                body.torque = 0;
            }

            Geom[] current = geoms.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                for (int j = i + 1; j < current.Length; j++)
                {
                    Geom a = current[i], b = current[j];
                    if (!TakesPart(a) || !TakesPart(b) || (a.Body.IsStatic && b.Body.IsStatic) || !Overlap(a, b, out _, out _))
                        continue;
                    bool resolve = a.OnCollision?.Invoke(a, b, new ContactList()) ?? true;
                    resolve &= b.OnCollision?.Invoke(b, a, new ContactList()) ?? true;
                    // The handlers may have moved or removed a body, so the contact is taken anew.
                    if (resolve && TakesPart(a) && TakesPart(b) && Overlap(a, b, out Vector2 normal, out float depth))
                        Resolve(a, b, normal, depth);
                }
            }
        }

        private static bool TakesPart(Geom geom)
        {
            return !geom.IsDisposed && !geom.Body.IsDisposed && geom.Body.Enabled;
        }

        /// <summary>
        /// The normal points from a to b; depth is how far they must part.
        /// </summary>
        private static bool Overlap(Geom a, Geom b, out Vector2 normal, out float depth)
        {
            // This separating-axis test only suits convex polygons, while Farseer checks vertices
            // against each geom's distance grid, which also handles concave shapes.
            Vector2[] pa = a.WorldVertices(), pb = b.WorldVertices();
            normal = new Vector2(0, 0);
            depth = float.MaxValue;
            foreach (Vector2[] polygon in new[] { pa, pb })
            {
                for (int i = 0; i < polygon.Length; i++)
                {
                    Vector2 edge = polygon[(i + 1) % polygon.Length] - polygon[i];
                    Vector2 axis = new Vector2(-edge.Y, edge.X);
                    axis.Normalize();
                    float overlap = Math.Min(pa.Max(p => Vector2.Dot(p, axis)), pb.Max(p => Vector2.Dot(p, axis)))
                        - Math.Max(pa.Min(p => Vector2.Dot(p, axis)), pb.Min(p => Vector2.Dot(p, axis)));
                    if (overlap <= 0)
                        return false;
                    if (overlap < depth)
                    {
                        depth = overlap;
                        normal = axis;
                    }
                }
            }
            if (Vector2.Dot(b.Body.Position - a.Body.Position, normal) < 0)
                normal = -normal;
            return true;
        }

        /// <summary>
        /// Moves the moving bodies out of each other and stops their approach along the normal,
        /// bouncing by the mean of the two restitution coefficients.
        /// </summary>
        private static void Resolve(Geom a, Geom b, Vector2 normal, float depth)
        {
            // Only positions and linear velocities change here, with no friction, while Farseer's
            // arbiters also apply each geom's friction and change angular velocity at the contact
            // points.
            float inverseA = a.Body.IsStatic ? 0 : 1 / a.Body.Mass, inverseB = b.Body.IsStatic ? 0 : 1 / b.Body.Mass;
            a.Body.Position -= normal * (depth * inverseA / (inverseA + inverseB));
            b.Body.Position += normal * (depth * inverseB / (inverseA + inverseB));
            float approach = Vector2.Dot(b.Body.LinearVelocity - a.Body.LinearVelocity, normal);
            if (approach < 0)
            {
                float impulse = -(1 + (a.RestitutionCoefficient + b.RestitutionCoefficient) / 2) * approach / (inverseA + inverseB);
                a.Body.LinearVelocity -= normal * (impulse * inverseA);
                b.Body.LinearVelocity += normal * (impulse * inverseB);
            }
        }
    }
}
