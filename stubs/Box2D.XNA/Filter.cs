// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! Which fixtures may collide with which.
    public struct Filter
    {
        //! The categories the fixture belongs to.
        public ushort categoryBits;
        //! The categories the fixture collides with.
        public ushort maskBits;
        //! Fixtures sharing a non-zero group always collide if it is positive, never if negative.
        public short groupIndex;
    }
}
