using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// Maps the game's ScreenSize onto the window's back buffer.
    /// </summary>
    public static class Resolution
    {
        //! Scale from ScreenSize to the back buffer
        public static Matrix GetTransformationMatrix()
        {
            PresentationParameters pp = fgGame.Get.GraphicsDevice.PresentationParameters;
            return Matrix.CreateScale((float)pp.BackBufferWidth / fgGame.ScreenSize.Width,
                (float)pp.BackBufferHeight / fgGame.ScreenSize.Height, 1.0f);
        }
    }
}
