/*
 * Keeps a list of debug menus, each with a key, an optional update action and an optional draw
 * action. Each frame a key press, read from fgInput, flips its menu's shown flag, and shown menus
 * run their actions in this component's update and draw. The DrawText overloads use the sprite
 * batch and font made in LoadContent, so LoadContent must have run first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velralix
{
    /// <summary>
    /// Debug menus, each shown or hidden by its key, and plain text drawing for them.
    /// </summary>
    public class fgDebug : fgLib
    {
        private class DebugMenu
        {
            public Keys Key;
            public string Name;
            public Action Update;
            public Action Draw;
            public bool Shown;
        }

        /// <summary>
        /// Set by the constructor, so Get returns null until an fgDebug exists, and the latest one
        /// after that.
        /// </summary>
        static private fgDebug _this = null;
        private List<DebugMenu> _menus = new List<DebugMenu>();
        private SpriteBatch _sprite_batch;
        private SpriteFont _font;

        public static fgDebug Get
        {
            get { return fgDebug._this; }
        }

        public fgDebug(int update_order)
            : base(update_order)
        {
            _this = this;
        }

        //! key shows or hides the menu; while shown, update and draw (either may be null) run each frame
        public void AddDebugMenu(Keys key, string name, Action update, Action draw)
        {
            _menus.Add(new DebugMenu { Key = key, Name = name, Update = update, Draw = draw });
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            _sprite_batch = new SpriteBatch(GraphicsDevice);
            _font = Game.Content.Load<SpriteFont>("font/DebugFont");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            foreach (DebugMenu menu in _menus)
            {
                // A press counts only on the frame the key goes down, so holding it does not make
                // the menu flicker.
                if (fgInput.Get.IsKeyPressed(menu.Key))
                {
                    menu.Shown = !menu.Shown;
                }
                if (menu.Shown && menu.Update != null)
                {
                    menu.Update();
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            foreach (DebugMenu menu in _menus)
            {
                if (menu.Shown && menu.Draw != null)
                {
                    menu.Draw();
                }
            }
        }

        public void DrawText(Vector2 pos, string text)
        {
            DrawText(pos, text, Color.White, TextAlignment.Left, _font);
        }

        public void DrawText(Vector2 pos, string text, Color color, TextAlignment alignment, SpriteFont font)
        {
            DrawText(pos, text, color, alignment, 1.0f, font, _sprite_batch, true);
        }

        //! Text whose top is at pos; with b_call_begin the batch is begun and ended here
        public void DrawText(Vector2 pos, string text, Color color, TextAlignment alignment, float scale,
            SpriteFont font, SpriteBatch sb, bool b_call_begin)
        {
            Vector2 origin = Vector2.Zero;
            if (alignment != TextAlignment.Left)
            {
                // The origin shifts the text left by half its width when centred, or by all of it
                // when right aligned: a 100-pixel wide text is drawn from x-50 or x-100.
                origin.X = font.MeasureString(text).X / (alignment == TextAlignment.Center ? 2.0f : 1.0f);
            }

            // With b_call_begin false, the caller must already have begun sb, and the matrix is
            // the caller's.
            if (b_call_begin)
            {
                // pos is in ScreenSize coordinates; the matrix scales them to the back buffer.
                sb.Begin(SpriteSortMode.Deferred, null, null, null, null, null, Resolution.GetTransformationMatrix());
            }
            sb.DrawString(font, text, pos, color, 0.0f, origin, scale, SpriteEffects.None, 0.0f);
            if (b_call_begin)
            {
                sb.End();
            }
        }
    }
}
