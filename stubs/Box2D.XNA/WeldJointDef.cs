// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Glues two bodies together.
    public class WeldJointDef : JointDef
    {
        //! Joins a and b at a world anchor, which is not kept since joints are not enforced.
        public void Initialize(Body a, Body b, Vector2 anchor)
        {
            bodyA = a;
            bodyB = b;
        }
    }
}
