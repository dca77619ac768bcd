/*
 * Delegate type that draws for a dialog, given a sprite batch, a position and a 0-255 alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    public delegate void fgMenuDialogDrawCbk(fgMenuDialog dialog, SpriteBatch sb, Vector2 pos, byte alpha);
}
