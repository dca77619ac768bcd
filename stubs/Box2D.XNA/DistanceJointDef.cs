// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Keeps two anchor points, local to each body, at a given distance (not enforced here).
    public class DistanceJointDef : JointDef
    {
        public Vector2 localAnchorA;
        public Vector2 localAnchorB;
        public float length;
    }
}
