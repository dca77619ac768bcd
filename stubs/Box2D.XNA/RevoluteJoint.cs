// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! Made by World.CreateJoint from a RevoluteJointDef.
    public class RevoluteJoint : Joint
    {
        internal RevoluteJoint(JointDef def)
            : base(def, JointType.Revolute)
        {
        }
    }
}
