using Box2D.XNA;

namespace velralix
{
    //! Returning false from body A's callback skips body B's for that contact
    public interface fgPhysPostSolveCallback
    {
        bool PostSolveCallback(Contact contact, ref ContactImpulse impulse);
    }
}
