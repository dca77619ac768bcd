// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Holds the bodies, joints and contacts, and moves the bodies on each Step.
    public class World
    {
        //! Closing speeds below this stop dead instead of bouncing, so resting bodies stay still.
        private const float _bounce_threshold = 1.0f;

        private Vector2 _gravity;
        private List<Body> _bodies = new List<Body>();
        private List<Contact> _contacts = new List<Contact>();
        private Joint _joint_list;
        private Body _ground_body;
        private int _stamp;

        public World(Vector2 gravity)
        {
            _gravity = gravity;
            _ground_body = CreateBody(new BodyDef());
        }

        //! Told about contacts during Step, if set.
        public IContactListener ContactListener { get; set; }

        //! A static body without fixtures, for joints to the world.
        public Body GroundBody
        {
            get { return _ground_body; }
        }

        public Body CreateBody(BodyDef def)
        {
            Body body = new Body(this, def);
            _bodies.Add(body);
            return body;
        }

        //! Ends the body's contacts and removes its joints too.
        public void DestroyBody(Body body)
        {
            EndContacts(body);
            Joint joint = _joint_list;
            while (joint != null)
            {
                Joint next = joint._next;
                if (joint.GetBodyA() == body || joint.GetBodyB() == body)
                {
                    DestroyJoint(joint);
                }
                joint = next;
            }
            _bodies.Remove(body);
        }

        //! Makes the kind of joint that the def's class names and puts it first in the list.
        public Joint CreateJoint(JointDef def)
        {
            Joint joint = def switch
            {
                RevoluteJointDef => new RevoluteJoint(def),
                WeldJointDef => new WeldJoint(def),
                _ => new DistanceJoint(def)
            };
            joint._next = _joint_list;
            _joint_list = joint;
            return joint;
        }

        //! Leaves the joint's own GetNext as it was, so a walk of the list can go on past it.
        public void DestroyJoint(Joint joint)
        {
            if (_joint_list == joint)
            {
                _joint_list = joint._next;
                return;
            }
            for (Joint j = _joint_list; j != null; j = j._next)
            {
                if (j._next == joint)
                {
                    j._next = joint._next;
                    return;
                }
            }
        }

        public Joint GetJointList()
        {
            return _joint_list;
        }

        //! Moves the bodies and finds the contacts; then pushes each touching pair apart once and
        //! removes their closing velocities in velocityIterations passes (at least one). The
        //! position iteration count is accepted but unused.
        public void Step(float dt, int velocityIterations, int positionIterations)
        {
            for (int i = 0; i < _bodies.Count; i++)
            {
                _bodies[i].Integrate(dt, _gravity);
            }
            _FindContacts();
            Contact[] contacts = _contacts.ToArray();
            ContactImpulse[] impulses = new ContactImpulse[contacts.Length];
            foreach (Contact contact in contacts)
            {
                Manifold old_manifold = new Manifold();
                ContactListener?.PreSolve(contact, ref old_manifold);
            }
            foreach (Contact contact in contacts)
            {
                _PushOut(contact);
            }
            for (int pass = 0; pass < Math.Max(1, velocityIterations); pass++)
            {
                for (int i = 0; i < contacts.Length; i++)
                {
                    impulses[i].normalImpulse += _Bounce(contacts[i]);
                }
            }
            for (int i = 0; i < contacts.Length; i++)
            {
                ContactListener?.PostSolve(contacts[i], ref impulses[i]);
            }
        }

        //! Ends every contact of the body.
        internal void EndContacts(Body body)
        {
            foreach (Contact contact in _contacts.ToArray())
            {
                if (contact.GetFixtureA().GetBody() == body || contact.GetFixtureB().GetBody() == body)
                {
                    _EndContact(contact);
                }
            }
        }

        //! Updates the contact of every touching pair that may collide, begins the new ones and
        //! ends those no longer touching. Fixture A is on the body created first.
        private void _FindContacts()
        {
            _stamp++;
            for (int i = 0; i < _bodies.Count; i++)
            {
                Body a = _bodies[i];
                for (int j = i + 1; j < _bodies.Count; j++)
                {
                    Body b = _bodies[j];
                    if (!a.IsActive() || !b.IsActive()
                        || (a.GetType() != BodyType.Dynamic && b.GetType() != BodyType.Dynamic))
                    {
                        continue;
                    }
                    for (Fixture fa = a.GetFixtureList(); fa != null; fa = fa.GetNext())
                    {
                        for (Fixture fb = b.GetFixtureList(); fb != null; fb = fb.GetNext())
                        {
                            _UpdatePair(fa, fb);
                        }
                    }
                }
            }
            foreach (Contact contact in _contacts.ToArray())
            {
                if (contact._stamp != _stamp && contact._touching)
                {
                    _EndContact(contact);
                }
            }
        }

        private void _UpdatePair(Fixture fa, Fixture fb)
        {
            Vector2 normal, point;
            float separation;
            if (!fa.ShouldCollide(fb) || !Collision.Collide(fa, fb, out normal, out point, out separation))
            {
                return;
            }
            Contact contact = null;
            for (ContactEdge e = fa.GetBody()._contact_list; e != null && contact == null; e = e.Next)
            {
                if (e.Contact.GetFixtureA() == fa && e.Contact.GetFixtureB() == fb)
                {
                    contact = e.Contact;
                }
            }
            bool begin = contact == null;
            if (begin)
            {
                contact = new Contact(fa, fb);
                Body a = fa.GetBody();
                Body b = fb.GetBody();
                contact._edge_a.Next = a._contact_list;
                a._contact_list = contact._edge_a;
                contact._edge_b.Next = b._contact_list;
                b._contact_list = contact._edge_b;
                _contacts.Add(contact);
            }
            contact._normal = normal;
            contact._point = point;
            contact._separation = separation;
            contact._stamp = _stamp;
            if (begin)
            {
                ContactListener?.BeginContact(contact);
            }
        }

        //! Reports the end, then takes the contact out of both bodies' lists.
        private void _EndContact(Contact contact)
        {
            contact._touching = false;
            ContactListener?.EndContact(contact);
            _Unlink(contact.GetFixtureA().GetBody(), contact._edge_a);
            _Unlink(contact.GetFixtureB().GetBody(), contact._edge_b);
            _contacts.Remove(contact);
        }

        private static void _Unlink(Body body, ContactEdge edge)
        {
            if (body._contact_list == edge)
            {
                body._contact_list = edge.Next;
                return;
            }
            for (ContactEdge e = body._contact_list; e != null; e = e.Next)
            {
                if (e.Next == edge)
                {
                    e.Next = edge.Next;
                    return;
                }
            }
        }

        //! Pushes the bodies apart along the normal by the overlap, shared by inverse mass.
        private static void _PushOut(Contact contact)
        {
            Body a = contact.GetFixtureA().GetBody();
            Body b = contact.GetFixtureB().GetBody();
            float inv_mass = a._inv_mass + b._inv_mass;
            if (contact._separation < 0 && inv_mass > 0)
            {
                a.Position += contact._normal * (contact._separation * a._inv_mass / inv_mass);
                b.Position -= contact._normal * (contact._separation * b._inv_mass / inv_mass);
            }
        }

        //! Removes the closing normal velocity at the contact point, or reflects it with the
        //! larger restitution. Returns the impulse applied to B (A gets its opposite).
        private static float _Bounce(Contact contact)
        {
            Fixture fa = contact.GetFixtureA();
            Fixture fb = contact.GetFixtureB();
            Body a = fa.GetBody();
            Body b = fb.GetBody();
            Vector2 n = contact._normal;
            Vector2 p = contact._point;
            float closing = Vector2.Dot(b.GetLinearVelocityFromWorldPoint(p) - a.GetLinearVelocityFromWorldPoint(p), n);
            float inv_mass = a._inv_mass + b._inv_mass;
            if (closing >= 0 || inv_mass <= 0)
            {
                return 0;
            }
            float restitution = -closing > _bounce_threshold ? Math.Max(fa._restitution, fb._restitution) : 0;
            float rn_a = Collision.Cross(p - a.Position, n);
            float rn_b = Collision.Cross(p - b.Position, n);
            float k = inv_mass + rn_a * rn_a * a._inv_inertia + rn_b * rn_b * b._inv_inertia;
            float impulse = -(1 + restitution) * closing / k;
            a.ApplyLinearImpulse(-impulse * n, p);
            b.ApplyLinearImpulse(impulse * n, p);
            return impulse;
        }
    }
}
