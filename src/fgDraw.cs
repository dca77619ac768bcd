using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// Drawing state shared by the game: the camera's view matrix and a white texture to draw
    /// plain rectangles with.
    /// </summary>
    public class fgDraw : fgLib
    {
        static private fgDraw _this = null;
        private Texture2D _blank_texture;

        //! View matrix of the 3D camera
        public Matrix View = Matrix.Identity;

        public static fgDraw Get
        {
            get { return fgDraw._this; }
        }

        //! One white pixel
        public Texture2D BlankTexture
        {
            get { return _blank_texture; }
        }

        public fgDraw(int update_order)
            : base(update_order)
        {
            _this = this;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            _blank_texture = new Texture2D(GraphicsDevice, 1, 1);
            _blank_texture.SetData(new Color[] { Color.White });
        }
    }
}
