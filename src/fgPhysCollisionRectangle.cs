using Microsoft.Xna.Framework;

namespace velralix
{
    /// <summary>
    /// A named rectangle of a collision file, turned by Angle radians.
    /// </summary>
    public class fgPhysCollisionRectangle
    {
        public string Name = "";
        public Rectangle Rect;
        public float Angle;
    }
}
