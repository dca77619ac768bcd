using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// A texture drawn stretched over a rectangle, such as the interface's button backgrounds.
    /// </summary>
    public class fgDrawSprite
    {
        private Texture2D _texture;

        public fgDrawSprite(Texture2D texture)
        {
            _texture = texture;
        }

        public void Draw(SpriteBatch sb, Rectangle dest, Color color)
        {
            sb.Draw(_texture, dest, color);
        }
    }
}
