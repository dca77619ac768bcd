// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! A shape attached to a body, with its density, restitution and collision filter.
    public class Fixture
    {
        private Body _body;
        private Shape _shape;
        internal Fixture _next;
        internal float _density;
        internal float _restitution;
        internal Filter _filter;

        internal Fixture(Body body, FixtureDef def)
        {
            _body = body;
            _shape = def.shape;
            _density = def.density;
            _restitution = def.restitution;
            _filter.categoryBits = 1;
            _filter.maskBits = 0xFFFF;
            _filter.groupIndex = 0;
        }

        public Shape GetShape()
        {
            return _shape;
        }

        public Fixture GetNext()
        {
            return _next;
        }

        //! Takes effect on the next step: a contact the filter no longer allows then ends.
        public void SetFilterData(ref Filter filter)
        {
            _filter = filter;
        }

        public void SetRestitution(float restitution)
        {
            _restitution = restitution;
        }

        public Body GetBody()
        {
            return _body;
        }

        //! Whether the two fixtures' filters let them collide.
        internal bool ShouldCollide(Fixture other)
        {
            if (_filter.groupIndex == other._filter.groupIndex && _filter.groupIndex != 0)
            {
                return _filter.groupIndex > 0;
            }
            return (_filter.maskBits & other._filter.categoryBits) != 0
                && (_filter.categoryBits & other._filter.maskBits) != 0;
        }
    }
}
