using Microsoft.Xna.Framework;

namespace velralix
{
    /// <summary>
    /// A line from P0 to P1 with round ends.
    /// </summary>
    public class RoundLine
    {
        public Vector2 P0;
        public Vector2 P1;

        public RoundLine(Vector2 p0, Vector2 p1)
        {
            P0 = p0;
            P1 = p1;
        }

        public RoundLine(float x0, float y0, float x1, float y1)
            : this(new Vector2(x0, y0), new Vector2(x1, y1))
        {
        }
    }
}
