// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! The kind of a joint; Unknown comes first, and no joint has it.
    public enum JointType
    {
        Unknown,
        Revolute,
        Distance,
        Weld
    }
}
