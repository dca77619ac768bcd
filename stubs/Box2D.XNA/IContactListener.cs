// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! Told by World.Step about contacts.
    public interface IContactListener
    {
        //! The step two fixtures start touching.
        void BeginContact(Contact contact);

        //! The step they part, or one of their bodies is destroyed or deactivated.
        void EndContact(Contact contact);

        //! Each step they touch, before the response.
        void PreSolve(Contact contact, ref Manifold oldManifold);

        //! Each step they touch, after the response.
        void PostSolve(Contact contact, ref ContactImpulse impulse);
    }
}
