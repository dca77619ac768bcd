// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! Made by World.CreateJoint from a DistanceJointDef.
    public class DistanceJoint : Joint
    {
        internal DistanceJoint(JointDef def)
            : base(def, JointType.Distance)
        {
        }
    }
}
