/*
 * A round line whose two endpoints sit at the same point, which makes it a disc; Pos reads the
 * first endpoint.
 */
using Microsoft.Xna.Framework; 

namespace velralix
{
    public class Disc : RoundLine
    {
        public Disc(Vector2 p)
            : base(p, p)
        {
        }

        public Disc(float x, float y)
            : base(x, y, x, y)
        {
        }

        // Form as a Vector2 
        public Vector2 Pos
        {
            get
            {
                return P0;
            }
            set
            {
                // Both endpoints are written so they never drift apart and the shape stays a disc.
                P0 = value;
                P1 = value;
            }
        }

    }
}
