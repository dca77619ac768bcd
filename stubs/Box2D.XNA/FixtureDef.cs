// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! What Body.CreateFixture makes a fixture from.
    public class FixtureDef
    {
        //! Kept by reference, not copied.
        public Shape shape;
        //! Accepted but not simulated: there is no friction solver.
        public float friction;
        public float restitution;
        public float density;
    }
}
