// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! What the contact response applied, passed to PostSolve.
    public struct ContactImpulse
    {
        //! Impulse along the normal, pushing B away from A (zero if the bodies were not closing).
        public float normalImpulse;
    }
}
