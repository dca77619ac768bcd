using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    //! The game's own text for an item as it is drawn; "" keeps the item's generated text
    public delegate string GameTextsCallback(fgMenuDialog dialog, fgMenuText text, SpriteBatch sb, Vector2 pos_dlg, byte alpha);
}
