using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// An item the dialog can focus: A or a click on it sends MessageConfirm. Drawn in the
    /// interface's SelectedBtnColor while focused, over the interface's button sprites when set.
    /// </summary>
    public class fgMenuButton : fgMenuText
    {
        public bool Enabled = true;
        public string MessageConfirm = "";

        public fgMenuButton()
        {
        }

        public fgMenuButton(string rsc_name, Vector2 pos, TextAlignment alignment)
            : base(rsc_name, pos, alignment)
        {
        }

        //! The plain button has nothing of its own to load: its sprites are the interface's
        public virtual void LoadContent()
        {
        }

        public override void Draw(fgMenuDialog dialog, SpriteBatch sb, Vector2 pos_dlg, byte alpha, float angle)
        {
            fgInterface ui = fgInterface.Get;
            bool b_focused = dialog.FocusedButton == this;
            Rectangle rect = ComputeBoundingRectangle();
            rect.Offset(pos_dlg);
            Color sprite_color = Color.White * (alpha / 255.0f);

            fgDrawSprite sprite = b_focused && ui.ButtonSpriteOver != null ? ui.ButtonSpriteOver : ui.ButtonSprite;
            if (sprite != null)
            {
                sprite.Draw(sb, rect, sprite_color);
            }
            if (b_focused && ui.ButtonSpriteOverGlow != null)
            {
                ui.ButtonSpriteOverGlow.Draw(sb, rect, sprite_color);
            }

            DrawText(dialog, sb, pos_dlg, alpha, angle, b_focused ? ui.SelectedBtnColor : Color);
        }
    }
}
