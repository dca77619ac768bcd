using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace velralix
{
    /// <summary>
    /// Updates and draws the game's screens, last added on top, and removes those that have
    /// exited.
    /// </summary>
    public class ScreenManager : fgLib
    {
        private List<GameScreen> _screens = new List<GameScreen>();

        public ScreenManager(int update_order)
            : base(update_order)
        {
        }

        //! controlling_player is the pad that drives the screen, null for any; screens read fgInput
        public void AddScreen(GameScreen screen, PlayerIndex? controlling_player)
        {
            _screens.Add(screen);
        }

        //! A copy, so screens may be added or exited while walking it
        public GameScreen[] GetScreens()
        {
            return _screens.ToArray();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            GameScreen top = _screens.FindLast(s => !s.IsExiting);
            foreach (GameScreen screen in GetScreens())
            {
                screen.Update(gameTime, screen == top);
                if (screen.IsExiting && screen.TransitionPosition >= 1.0f)
                {
                    _screens.Remove(screen);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            foreach (GameScreen screen in GetScreens())
            {
                screen.Draw(gameTime);
            }
        }
    }
}
