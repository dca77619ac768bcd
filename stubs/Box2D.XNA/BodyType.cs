// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! How a body moves: a static one never does, a kinematic one only by its velocity, a dynamic
    //! one by gravity, forces, impulses and contacts.
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }
}
