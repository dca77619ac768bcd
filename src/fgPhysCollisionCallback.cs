using Box2D.XNA;

namespace velralix
{
    //! Implemented by a body's user data: b_before is true when a contact begins, false when it ends
    public interface fgPhysCollisionCallback
    {
        void CollisionCallback(Contact contact, bool b_before);
    }
}
