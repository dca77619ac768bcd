using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// An item that draws the texture its Id names, its top left corner at Pos.
    /// </summary>
    public class fgMenuImage : fgMenuText
    {
        private Texture2D _texture;

        public fgMenuImage()
        {
        }

        public fgMenuImage(string rsc_name, Vector2 pos)
            : base(rsc_name, pos, TextAlignment.Left)
        {
        }

        //! An image has no text: its texture is what the dialog makes ready here
        public override void GenerateText(List<fgTextVariables> variables, bool disableERR)
        {
            _texture = fgGame.Get.TryLoadContent<Texture2D>(Id);
        }

        public override void Draw(fgMenuDialog dialog, SpriteBatch sb, Vector2 pos_dlg, byte alpha, float angle)
        {
            if (_texture != null)
            {
                sb.Draw(_texture, Pos + pos_dlg, null, Color * (_alpha * alpha / 255.0f), angle, Vector2.Zero, 1.0f, SpriteEffects.None, 0.5f);
            }
        }

        public override Rectangle ComputeBoundingRectangle()
        {
            return _texture == null ? new Rectangle((int)Pos.X, (int)Pos.Y, 0, 0) :
                new Rectangle((int)Pos.X, (int)Pos.Y, _texture.Width, _texture.Height);
        }
    }
}
