// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Two touching fixtures; it lives in both bodies' contact lists while they touch.
    public class Contact
    {
        private Fixture _fixture_a;
        private Fixture _fixture_b;
        internal ContactEdge _edge_a = new ContactEdge();
        internal ContactEdge _edge_b = new ContactEdge();
        internal bool _touching = true;
        //! Unit normal from A to B, contact point and separation (negative when overlapping),
        //! as found on the last step.
        internal Vector2 _normal;
        internal Vector2 _point;
        internal float _separation;
        //! The last step that found the fixtures touching.
        internal int _stamp;

        internal Contact(Fixture a, Fixture b)
        {
            _fixture_a = a;
            _fixture_b = b;
            _edge_a.Contact = this;
            _edge_b.Contact = this;
        }

        //! True from BeginContact until EndContact.
        public bool IsTouching()
        {
            return _touching;
        }

        public void GetWorldManifold(out WorldManifold worldManifold)
        {
            worldManifold._normal = _normal;
            worldManifold._points = new Vector2[] { _point };
        }

        public Fixture GetFixtureA()
        {
            return _fixture_a;
        }

        public Fixture GetFixtureB()
        {
            return _fixture_b;
        }
    }
}
