// Stand-in for the Box2D.XNA physics engine, which no registry serves: written from the project's callers.
using Microsoft.Xna.Framework;

namespace Box2D.XNA
{
    //! Where two fixtures touch, in world coordinates.
    public struct WorldManifold
    {
        //! Unit normal from fixture A to fixture B.
        public Vector2 _normal;
        //! The one contact point, midway between the two surfaces.
        public Vector2[] _points;
    }
}
