// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using System;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! A rigid body. Its centre of mass is taken to be its origin (Position), wherever its
    //! fixtures lie; mass and inertia come from the fixtures' densities and shapes.
    public class Body
    {
        private World _world;
        private BodyType _type;
        private Vector2 _position;
        private float _rotation;
        private Vector2 _linear_velocity;
        private float _angular_velocity;
        private Vector2 _force;
        private float _torque;
        private float _linear_damping;
        private float _angular_damping;
        private bool _active = true;
        private object _user_data;
        private Fixture _fixture_list;
        //! Zero for static and kinematic bodies, which forces and contacts do not move.
        internal float _inv_mass;
        internal float _inv_inertia;
        internal ContactEdge _contact_list;

        internal Body(World world, BodyDef def)
        {
            _world = world;
            _type = def.type;
            _linear_damping = def.linearDamping;
            _angular_damping = def.angularDamping;
        }

        public Vector2 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        //! In radians.
        public float Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        //! An inactive body neither moves nor touches anything; deactivating ends its contacts.
        public void SetActive(bool flag)
        {
            _active = flag;
            if (!flag)
            {
                _world.EndContacts(this);
            }
        }

        public bool IsActive()
        {
            return _active;
        }

        public Fixture GetFixtureList()
        {
            return _fixture_list;
        }

        //! Appends the fixture, so the list keeps creation order, and updates the mass.
        public Fixture CreateFixture(FixtureDef def)
        {
            Fixture fixture = new Fixture(this, def);
            if (_fixture_list == null)
            {
                _fixture_list = fixture;
            }
            else
            {
                Fixture last = _fixture_list;
                while (last._next != null)
                {
                    last = last._next;
                }
                last._next = fixture;
            }
            _ResetMass();
            return fixture;
        }

        //! Turns a local vector into world orientation.
        internal Vector2 Rotate(Vector2 v)
        {
            float c = MathF.Cos(_rotation);
            float s = MathF.Sin(_rotation);
            return new Vector2(c * v.X - s * v.Y, s * v.X + c * v.Y);
        }

        public Vector2 GetLocalVector(Vector2 worldVector)
        {
            float c = MathF.Cos(_rotation);
            float s = MathF.Sin(_rotation);
            return new Vector2(c * worldVector.X + s * worldVector.Y, c * worldVector.Y - s * worldVector.X);
        }

        public Vector2 GetWorldPoint(Vector2 localPoint)
        {
            return _position + Rotate(localPoint);
        }

        public Vector2 GetLocalPoint(Vector2 worldPoint)
        {
            return GetLocalVector(worldPoint - _position);
        }

        public Vector2 GetLinearVelocityFromWorldPoint(Vector2 worldPoint)
        {
            Vector2 r = worldPoint - _position;
            return _linear_velocity + new Vector2(-_angular_velocity * r.Y, _angular_velocity * r.X);
        }

        //! Changes the velocity at once; only dynamic bodies respond.
        public void ApplyLinearImpulse(Vector2 impulse, Vector2 point)
        {
            if (_type != BodyType.Dynamic)
            {
                return;
            }
            _linear_velocity += _inv_mass * impulse;
            _angular_velocity += _inv_inertia * Collision.Cross(point - _position, impulse);
        }

        //! Accumulated until the next step; only dynamic bodies respond.
        public void ApplyForce(Vector2 force, Vector2 point)
        {
            if (_type != BodyType.Dynamic)
            {
                return;
            }
            _force += force;
            _torque += Collision.Cross(point - _position, force);
        }

        public void ApplyForceAtCoM(Vector2 force)
        {
            ApplyForce(force, _position);
        }

        public ContactEdge GetContactList()
        {
            return _contact_list;
        }

        public new BodyType GetType()
        {
            return _type;
        }

        //! Making a body static stops it; the mass is worked out again.
        public void SetType(BodyType type)
        {
            _type = type;
            if (type == BodyType.Static)
            {
                _linear_velocity = Vector2.Zero;
                _angular_velocity = 0;
            }
            _force = Vector2.Zero;
            _torque = 0;
            _ResetMass();
        }

        public Vector2 GetLinearVelocity()
        {
            return _linear_velocity;
        }

        //! Ignored for a static body.
        public void SetLinearVelocity(Vector2 v)
        {
            if (_type != BodyType.Static)
            {
                _linear_velocity = v;
            }
        }

        public float GetAngularVelocity()
        {
            return _angular_velocity;
        }

        //! Ignored for a static body.
        public void SetAngularVelocity(float w)
        {
            if (_type != BodyType.Static)
            {
                _angular_velocity = w;
            }
        }

        public void SetAngularDamping(float damping)
        {
            _angular_damping = damping;
        }

        public void SetLinearDamping(float damping)
        {
            _linear_damping = damping;
        }

        public void SetUserData(object data)
        {
            _user_data = data;
        }

        public object GetUserData()
        {
            return _user_data;
        }

        //! One step of motion: a dynamic body's velocities from gravity, forces and damping, then
        //! the position and rotation of any moving body.
        internal void Integrate(float dt, Vector2 gravity)
        {
            if (!_active || _type == BodyType.Static)
            {
                return;
            }
            if (_type == BodyType.Dynamic)
            {
                _linear_velocity += dt * (gravity + _inv_mass * _force);
                _angular_velocity += dt * _inv_inertia * _torque;
                _linear_velocity *= 1.0f / (1.0f + dt * _linear_damping);
                _angular_velocity *= 1.0f / (1.0f + dt * _angular_damping);
            }
            _force = Vector2.Zero;
            _torque = 0;
            _position += dt * _linear_velocity;
            _rotation += dt * _angular_velocity;
        }

        //! Density times area over the fixtures; a dynamic body without any still moves, as if its
        //! mass were 1.
        private void _ResetMass()
        {
            _inv_mass = 0;
            _inv_inertia = 0;
            if (_type != BodyType.Dynamic)
            {
                return;
            }
            float mass = 0;
            float inertia = 0;
            for (Fixture f = _fixture_list; f != null; f = f._next)
            {
                mass += f._density * f.GetShape().ComputeArea();
                inertia += f._density * f.GetShape().ComputeInertia();
            }
            _inv_mass = mass > 0 ? 1.0f / mass : 1.0f;
            _inv_inertia = inertia > 0 ? 1.0f / inertia : 0;
        }
    }
}
