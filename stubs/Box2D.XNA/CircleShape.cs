// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! A circle of radius _radius centred on the body origin.
    public class CircleShape : Shape
    {
        internal override float ComputeArea()
        {
            return MathHelper.Pi * _radius * _radius;
        }

        internal override float ComputeInertia()
        {
            return ComputeArea() * _radius * _radius * 0.5f;
        }

        internal override float ComputeBoundingRadius()
        {
            return _radius;
        }
    }
}
