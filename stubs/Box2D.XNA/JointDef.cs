// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! What World.CreateJoint makes a joint from; the subclass picks the kind of joint.
    public abstract class JointDef
    {
        public Body bodyA;
        public Body bodyB;
        //! Kept but unused: joints are not enforced, and joined bodies collide either way.
        public bool collideConnected;
    }
}
