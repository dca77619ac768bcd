// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
namespace Box2D.XNA
{
    //! A convex outline in the body's local coordinates.
    public abstract class Shape
    {
        //! The radius of a circle; zero and unused for a polygon.
        public float _radius;

        //! Area, in square world units.
        internal abstract float ComputeArea();

        //! Polar second moment of area about the body origin: rotational inertia per unit density.
        internal abstract float ComputeInertia();

        //! Distance from the body origin to the farthest point of the shape.
        internal abstract float ComputeBoundingRadius();
    }
}
