// Stand-in for Farseer Physics 2's bodies, geometries and factories.
using System;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        public Vector2 Position;
        /// <summary>
        /// In radians, kept between 0 and 2π.
        /// </summary>
        public float Rotation;
        public Vector2 LinearVelocity;
        public float AngularVelocity;
        public float Mass = 1;
        public bool IsStatic;
        public bool Enabled = true;
        public object Tag;
        public bool IsDisposed;

        internal Vector2 force;
        internal float torque;
        internal float momentOfInertiaPerMass = 1;

        public void ApplyForce(Vector2 amount)
        {
            force += amount;
        }

        public void ApplyTorque(float amount)
        {
            torque += amount;
        }

        /// <summary>
        /// Stops the body: no motion, no turn, no forces waiting.
        /// </summary>
        public void ResetDynamics()
        {
            LinearVelocity = new Vector2(0, 0);
            AngularVelocity = 0;
            Rotation = 0;
            force = new Vector2(0, 0);
            torque = 0;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// It is empty in this stub, so handlers get no contact points, while in Farseer it is a list
    /// of the contacts found.
    /// </summary>
    public class ContactList
    {
    }

    /// <summary>
    /// Returning false from any handler leaves the contact unresolved, so the bodies pass.
    /// </summary>
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    public class Geom
    {
        public Body Body;
        public float RestitutionCoefficient;
        public CollisionEventHandler OnCollision;
        public bool IsDisposed;

        /// <summary>
        /// The polygon around the body's position, unturned.
        /// </summary>
        internal Vertices LocalVertices;

        public void Dispose()
        {
            IsDisposed = true;
        }

        internal Vector2[] WorldVertices()
        {
            float cos = (float)Math.Cos(Body.Rotation), sin = (float)Math.Sin(Body.Rotation);
            return LocalVertices.ConvertAll(v => new Vector2(v.X * cos - v.Y * sin, v.X * sin + v.Y * cos) + Body.Position).ToArray();
        }
    }
}

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        public static BodyFactory Instance { get; } = new BodyFactory();

        public Body CreatePolygonBody(PhysicsSimulator physicsSimulator, Vertices vertices, float mass)
        {
            Body body = new Body { Mass = mass, momentOfInertiaPerMass = vertices.GetMomentOfInertia() };
            physicsSimulator.bodies.Add(body);
            return body;
        }
    }

    public class GeomFactory
    {
        public static GeomFactory Instance { get; } = new GeomFactory();

        /// <summary>
        /// collisionGridCellSize is ignored, while Farseer uses it to build the geom's distance
        /// grid for collision tests.
        /// </summary>
        public Geom CreatePolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, float collisionGridCellSize)
        {
            Vector2 centroid = vertices.GetCentroid();
            Geom geom = new Geom { Body = body, LocalVertices = new Vertices(vertices.ConvertAll(v => v - centroid)) };
            physicsSimulator.geoms.Add(geom);
            return geom;
        }
    }
}
