// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! Passed to PreSolve; this stand-in keeps no per-contact manifold, so it carries nothing.
    public struct Manifold
    {
    }
}
