using System;
using Microsoft.Xna.Framework;

namespace velralix
{
    public static class fgMath
    {
        //! Angle of a unit vector with (1,0,0), in [0, 2pi), y down: right 0, down 90, left 180, up 270 degrees
        public static float ComputeAngleWithVector100(Vector2 v)
        {
            float angle = (float)Math.Atan2(v.Y, v.X);
            return angle < 0.0f ? angle + MathHelper.TwoPi : angle;
        }
    }
}
