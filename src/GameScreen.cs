using Microsoft.Xna.Framework;

namespace velralix
{
    /// <summary>
    /// A screen of the ScreenManager: fades in when added, fades out after ExitScreen, then the
    /// manager removes it.
    /// </summary>
    public class GameScreen
    {
        private bool _b_exiting;
        private float _transition_position = 1.0f;

        //! Seconds the screen takes to appear or to go; 0 for at once
        public float TransitionTime = 0.0f;

        public bool IsExiting
        {
            get { return _b_exiting; }
        }

        //! 1 while hidden, 0 when fully shown
        public float TransitionPosition
        {
            get { return _transition_position; }
        }

        public byte TransitionAlpha
        {
            get { return (byte)(255 * (1.0f - _transition_position)); }
        }

        public void ExitScreen()
        {
            _b_exiting = true;
        }

        //! b_top is true for the topmost screen that is not exiting
        public virtual void Update(GameTime gameTime, bool b_top)
        {
            float step = TransitionTime > 0.0f ? (float)gameTime.ElapsedGameTime.TotalSeconds / TransitionTime : 1.0f;
            _transition_position = MathHelper.Clamp(_transition_position + (_b_exiting ? step : -step), 0.0f, 1.0f);
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
