// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! What World.CreateBody makes a body from.
    public class BodyDef
    {
        //! Static unless set.
        public BodyType type;
        public float linearDamping;
        public float angularDamping;
    }
}
