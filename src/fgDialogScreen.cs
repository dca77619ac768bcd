using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// Screen showing one menu dialog: the top one updates the dialog, and every one draws it,
    /// fading in and out when the dialog asks for a transition.
    /// </summary>
    public class fgDialogScreen : GameScreen
    {
        private fgMenuDialog _menu_dialog;

        public fgMenuDialog MenuDialog
        {
            get { return _menu_dialog; }
        }

        //! ebgfx names the game's background effect behind the dialog; the screen itself draws none
        public fgDialogScreen(fgMenuDialog dialog, EBGFX ebgfx)
        {
            _menu_dialog = dialog;
            TransitionTime = dialog.Transition ? 0.25f : 0.0f;
        }

        public override void Update(GameTime gameTime, bool b_top)
        {
            base.Update(gameTime, b_top);
            if (b_top)
            {
                _menu_dialog.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = fgInterface.Get.SpriteBatch;
            sb.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Resolution.GetTransformationMatrix());
            _menu_dialog.Draw(sb, Vector2.Zero, TransitionAlpha);
            sb.End();
        }
    }
}
