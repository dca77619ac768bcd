/*
 * Where a text is anchored at its position: left edge, middle or right edge.
 */
namespace velralix
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }
}
