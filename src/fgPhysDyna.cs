/*
 * Wraps one Box2D body and converts between pixels and Box2D meters at 25 pixels per meter,
 * multiplying by 0.04 going in and by 25 coming out. Angles and angular velocity pass through
 * unchanged. An Init call or InitEmptyBody must create the body in fgPhys's world before any other
 * member is used, and Term destroys it. Besides setup for circles, boxes and polygons, it offers
 * contact queries, per-fixture settings and joint lookup. It also stores a collision callback as
 * body user data for fgPhysContactListener.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Box2D.XNA;

namespace velralix
{
    public class fgPhysDyna
    {
        /// <summary>
        /// Null until an Init call and again after Term; every member except IsInited dereferences
        /// it.
        /// </summary>
        private Body _body = null;

        //! body intern access
        internal Body Body
        {
            get
            {
                return _body;
            }
        }
        //! direct body access
        public Body LowLevelBody
        {
            get
            {
                return _body;
            }
        }

        //! return false if not init, true after init
        public bool IsInited
        {
            get
            {
                return _body != null;
            }
        }

        //! smart functions to avoid converting units every time
        //! warn : don't call several time without inverse calcul, loss of precision
        public void SetActive(bool b)
        {
            _body.SetActive(b);
        }

        public bool IsActive()
        {
            return _body.IsActive();
        }

        public Vector2 Position
        {
            get
            {
                // Example: a body at (4, 2) meters reads as (100, 50), and writing (100, 50)
                // stores (4, 2).
                return _body.Position * 25.0f;
            }
            set
            {
                _body.Position = value * 0.04f;
            }
        }
        public float Rotation
        {
            get
            {
                // Radians, not scaled.
                return _body.Rotation;
            }
            set
            {
                _body.Rotation = value;
            }
        }

        public float Size
        {
            get
            {
                // Reads only the first fixture in the body's list, so the body needs at least one
                // fixture.
                return _body.GetFixtureList().GetShape()._radius * 25.0f;
            }
        }

        public Shape GetShape()
        {
            return _body.GetFixtureList().GetShape();
        }


        public void InitEmptyBody()
        {
            _body = _NewBody();
        }


        //! transform simple
        public Vector2 GetLocalVector(Vector2 wv)
        {
            // Each transform helper scales its input to meters and its result back to pixels.
            return _body.GetLocalVector(wv * 0.04f) * 25.0f;
        }
        public Vector2 GetLinearVelocityFromWorldPoint(Vector2 wp)
        {
            return _body.GetLinearVelocityFromWorldPoint(wp * 0.04f) * 25.0f;
        }
        public Vector2 GetWorldPoint(Vector2 localPoint)
        {
            return _body.GetWorldPoint(localPoint * 0.04f) * 25.0f;
        }
        public Vector2 GetLocalPoint(Vector2 worldPoint)
        {
            return _body.GetLocalPoint(worldPoint * 0.04f) * 25.0f;
        }

        //! force apply to impulse body
        public void ApplyImpulse(Vector2 force, Vector2 point)
        {
            // Force, impulse and point are given in pixel units and scaled to meters; the point is
            // in world coordinates.
            _body.ApplyLinearImpulse(force * 0.04f, point * 0.04f);
        }
        public void ApplyForce(Vector2 force, Vector2 point)
        {
            _body.ApplyForce(force * 0.04f, point * 0.04f);
        }
        public void ApplyForceAtCoM(Vector2 force)
        {
            _body.ApplyForceAtCoM(force * 0.04f);
        }

        //! return true id body have at least one contact with a body colliding with it
        public bool HasTouchingContact
        {
            get
            {
                // The contact list can also hold contacts whose bounding boxes merely overlap, so
                // each one is checked with IsTouching, and the first touching one ends the search.
                ContactEdge it = _body.GetContactList();
                if (it != null)
                {
                    while (it != null)
                    {
                        if (it.Contact.IsTouching())
                        {
                            return true;
                        }
                        it = it.Next;
                    }
                    return false;
                }
                return false;
            }
        }

        //! return the most "vertical" contact normal if body has at least one contact with a body colliding with it
        public Vector2 GetMostVerticalNormalFromTouchingContact()
        {
            Vector2 vec = Vector2.Zero;
            return GetMostVerticalNormalFromTouchingContact(ref vec);
        }
        public Vector2 GetMostVerticalNormalFromTouchingContact(ref Vector2 contact_point)
        {
            ContactEdge it = _body.GetContactList();
            bool initiated = false;
            Vector2 bestNormal = new Vector2(0, 0);
            if (it != null)
            {
                while (it != null)
                {
                    if (it.Contact.IsTouching())
                    {
                        WorldManifold worldManifold;
                        it.Contact.GetWorldManifold(out worldManifold);
                        // Box2D's manifold normal points from fixture A to fixture B. Negating it
                        // when this body is A makes the normal always point from the other body
                        // toward this one.
                        Vector2 normal = (_body == it.Contact.GetFixtureA().GetBody() ? -worldManifold._normal : worldManifold._normal);
                        // Keeps the normal with the smallest Y, with the first touching contact as
                        // the starting value. Example: normals (0.7, -0.7) and then (0, -1) end
                        // with (0, -1).
                        if (normal.Y < bestNormal.Y || initiated == false)
                        {
                            initiated = true;
                            bestNormal = normal;
                            // Takes only the first manifold point, in pixels; contact_point stays
                            // unchanged when no contact is touching.
                            contact_point = worldManifold._points[0] * 25.0f;
                        }
                    }
                    // next contact
                    it = it.Next;
                }
            }

            if (initiated)
            {
                return bestNormal;
            }
            else
            {
                // Zero means no touching contact was found.
                return Vector2.Zero;
            }
        }

        public BodyType BodyType
        {
            get
            {
                return _body.GetType();
            }
            set
            {
                _body.SetType(value);
            }
        }

        //! each entities init function
        //! create appropiate body for box2d
        public void Init(List<FixtureDef> fdl)
        {
            // Fixtures are added in list order; an empty list leaves a body with no fixtures.
            _body = _NewBody();
            foreach (FixtureDef fd in fdl)
            {
                _AddFixture(fd);
            }
        }
        public void Init(FixtureDef fd)
        {
            _body = _NewBody();
            _AddFixture(fd);
        }

        //! func that add a fddef to body
        private void _AddFixture(FixtureDef fd)
        {
            _body.CreateFixture(fd);
        }

        //! return a box2 body from messages
        public void InitEllipse(float mass, float radius_width, float radius_height)
        {
            _body = _NewBody();

            CircleShape cs = new CircleShape();
            // The circle radius comes from radius_height alone, converted to meters.
            cs._radius = radius_height * 0.04f;

            // define the body fixture
            FixtureDef fd = NewFixture(cs);
            _body.CreateFixture(fd);
        }

        //! return a body from struct
        public void InitRectangle(float mass, float rec_width, float rec_height)
        {
            Vector2[] points = new Vector2[4];
            // Corners of a box centered on the body origin, in pixels; InitPoly converts them.
            points[0] = new Vector2(-rec_width / 2.0f, -rec_height / 2.0f);
            points[1] = new Vector2(rec_width / 2.0f, -rec_height / 2.0f);
            points[2] = new Vector2(rec_width / 2.0f, rec_height / 2.0f);
            points[3] = new Vector2(-rec_width / 2.0f, rec_height / 2.0f);

            InitPoly(4, points);
        }

        public void InitPoly(int nb_points, Vector2[] points)
        {
            _body = _NewBody();

            PolygonShape ps = new PolygonShape();
            int i;
            for (i = 0; i < nb_points; i++)
            {
                // Scales the caller's array in place, so afterwards the passed points hold meters,
                // not pixels.
                points[i] *= 0.04f;
            }
            ps.Set(points, nb_points);

            // define the body fixture
            FixtureDef fd = NewFixture(ps);
            _body.CreateFixture(fd);
        }

        public static FixtureDef NewFixture(Shape s)
        {
            FixtureDef fd = new FixtureDef();
            fd.shape = s;
            fd.friction = fgPhys.Friction;
            fd.restitution = fgPhys.Restitution;
            // Density is fixed at 1; friction and restitution are read from fgPhys's shared
            // settings when the fixture is made.
            fd.density = 1;
            return fd;
        }

        //! Reset for unInit
        public void Term()
        {
            fgPhys.Get.World.DestroyBody(_body);
            // IsInited reports false from here on.
            _body = null;
        }

        //! Create and Add a new empty body to world
        private static Body _NewBody()
        {
            BodyDef body_def = new BodyDef();
            // New bodies are static; set BodyType to make one move.
            body_def.type = BodyType.Static;
            body_def.linearDamping = fgPhys.LinearDamping;
            body_def.angularDamping = fgPhys.AngularDamping;
            return fgPhys.Get.World.CreateBody(body_def);
        }

        //! get / set position and velocity
        public Vector2 LinearVelocity
        {
            get
            {
                return _body.GetLinearVelocity() * 25.0f;
            }
            set
            {
                // Converted like Position: 50 pixels per second is stored as 2.
                _body.SetLinearVelocity(value * 0.04f);
            }
        }
        //! get / set angular velocity
        public float AngularVelocity
        {
            get
            {
                return _body.GetAngularVelocity();
            }
            set { _body.SetAngularVelocity(value); }
        }

        public void SetFilter(Filter filter)
        {
            Fixture list = _body.GetFixtureList();
            while (list != null)
            {
                // Every fixture of the body gets the same filter.
                list.SetFilterData(ref filter);
                list = list.GetNext();
            }
        }

        public void SetRestitution(float res)
        {
            Fixture list = _body.GetFixtureList();
            while (list != null)
            {
                list.SetRestitution(res);
                list = list.GetNext();
            }
        }

        public void SetRotDamping(float damp)
        {
            Fixture li = _body.GetFixtureList();
            while (li != null)
            {
                // Every fixture belongs to this body, so the same damping is set once per fixture;
                // a body with no fixtures keeps its previous damping.
                li.GetBody().SetAngularDamping(damp);
                li = li.GetNext();
            }
        }
        public void SetLinearDamping(float damp)
        {
            Fixture li = _body.GetFixtureList();
            while (li != null)
            {
                // Same per-fixture walk as SetRotDamping, with the same result for bodies that
                // have no fixtures.
                li.GetBody().SetLinearDamping(damp);
                li = li.GetNext();
            }
        }
        public void SetCollisionCallback(fgPhysCollisionCallback cbk)
        {
            // The callback becomes the body's user data, which fgPhysContactListener checks on
            // each contact; it replaces whatever user data was there.
            _body.SetUserData(cbk);
        }
        public fgPhysCollisionCallback GetCollisionCallback()
        {
            // The cast throws if the user data is of another type, and yields null when there is
            // none.
            return (fgPhysCollisionCallback)_body.GetUserData();
        }

        public Joint GetJoint(JointType jt)
        {
            Joint joint = fgPhys.Get.World.GetJointList();
            while (joint != null)
            {
                Joint next = joint.GetNext();

                // JointType.Unknown matches any type; the first match attached to this body at
                // either end is returned.
                if (joint.JointType == jt || jt == JointType.Unknown)
                {
                    if (joint.GetBodyA() == Body ||
                        joint.GetBodyB() == Body)
                    {
                        return joint;
                    }
                }
                joint = next;
            }
            return null;
        }
        public void RemoveJoint(JointType jt)
        {
            Joint joint = fgPhys.Get.World.GetJointList();
            while (joint != null)
            {
                // The next joint is read before a possible DestroyJoint, so the walk can go on
                // after the current joint is removed.
                Joint next = joint.GetNext();

                // Unlike GetJoint, Unknown is not a wildcard here; every joint of type jt attached
                // to this body is destroyed.
                if (joint.JointType == jt)
                {
                    if (joint.GetBodyA() == Body ||
                        joint.GetBodyB() == Body)
                    {
                        fgPhys.Get.World.DestroyJoint(joint);
                    }
                }
                joint = next;
            }
        }

    }
}
