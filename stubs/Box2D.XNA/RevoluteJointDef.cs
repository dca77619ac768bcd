// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Pins two bodies together at a point. The motor settings are kept but, as joints are not
    //! enforced, have no effect.
    public class RevoluteJointDef : JointDef
    {
        public bool enableMotor;
        public float motorSpeed;
        public float maxMotorTorque;

        //! Joins a and b at a world anchor, which is not kept since joints are not enforced.
        public void Initialize(Body a, Body b, Vector2 anchor)
        {
            bodyA = a;
            bodyB = b;
        }
    }
}
