// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! One link of a body's chain of contacts.
    public class ContactEdge
    {
        public Contact Contact;
        public ContactEdge Next;
    }
}
