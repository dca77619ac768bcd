/*
 * Central UI component, reachable through Get. It owns the interface SpriteBatch and fonts, and it
 * opens and closes menu dialogs by wrapping them in fgDialogScreen objects on the game's
 * ScreenManager. It also draws text anchored by alignment, button glyphs and the mouse cursor.
 * Static helpers combine gamepad, keyboard and mouse from fgInput into menu actions such as
 * confirm, cancel, pause and navigation. Initialize must run before anything that uses SpriteBatch
 * or FontButtons, because both are null until then. LoadContent hooks in a debug overlay that
 * lists the menu item under the mouse.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace velralix
{
    public class fgInterface : fgLib
    {
        /// <summary>
        /// Set by the constructor, so Get returns the most recently constructed instance and null
        /// before one exists.
        /// </summary>
        static private fgInterface _this = null;
        /// <summary>
        /// Created in Initialize and null until then.
        /// </summary>
        private SpriteBatch _sprite_batch = null;

        //! Pointer for Interface's user function
        public TranslatedTextFromId TranslatedTextFromId;
        public PlaySound PlaySound;
        public GameTextsCallback GameTextsCallback;
        public fgDrawSprite ButtonSprite;
        public fgDrawSprite ButtonSpriteOver;
        public fgDrawSprite ButtonSpriteOverGlow;

        //! Set to true when editing menu
        public bool IsInEdition;

        public List<fgMenuDialog> Dialogs = new List<fgMenuDialog>();

        public Color SelectedBtnColor = new Color(240, 210, 150);
        public Color TextHighlightColor = new Color(255, 80, 80);
        public Color DefaultColor = Color.White;

        private HookManager _hook_manager = new HookManager();

        public static fgInterface Get
        {
            get { return fgInterface._this; }
        }

        public SpriteBatch SpriteBatch
        {
            get { return _sprite_batch; }
        }
        /// <summary>
        /// DrawCursor draws nothing while this is null; Initialize fills it through TryLoadContent,
        /// and the write-only MouseCursor property can replace it.
        /// </summary>
        private Texture2D _mouse_cursor;
        public Texture2D MouseCursor
        {
            set
            {
                _mouse_cursor = value;
            }
        }
        public HookManager HookManager
        {
            get { return _hook_manager; }
        }

        /// <summary>
        /// Used for all four color channels of the cursor tint, so 255 draws the cursor unchanged
        /// and lower values fade it evenly.
        /// </summary>
        public byte CursorAlpha = 255;

        public fgInterface(int update_order)
            : base(update_order)
        {
            _this = this;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Opening the same dialog twice creates two separate screens.
        /// </summary>
        public void OpenDialog(fgMenuDialog md, EBGFX ebgfx)
        {
            fgDialogScreen screen = new fgDialogScreen(md, ebgfx);
            fgGame.Get.ScreenManager.AddScreen(screen, null);
        }
        public void DrawButton(Vector2 pos, Buttons button)
        {
            // Converts the button to its one-character glyph and draws it centered in FontButtons
            // through the debug text renderer.
            fgDebug.Get.DrawText(pos, fgMenuX360Button.ButtonToText(button), Color.White, TextAlignment.Center, Get.FontButtons);
        }
        /// <summary>
        /// Same as above, but with the caller's alignment, scale and batch; b_call_begin is passed
        /// unchanged to fgDebug.DrawText.
        /// </summary>
        public void DrawButton(Vector2 pos, Buttons button, 
            TextAlignment ta, float scale, SpriteBatch sb, bool b_call_begin)
        {
            fgDebug.Get.DrawText(pos, fgMenuX360Button.ButtonToText(button), Color.White, ta, scale, FontButtons, sb, b_call_begin);
        }

        public void CloseDialog(fgMenuDialog md)
        {
            // Exits every dialog screen that shows md, not just the first, so duplicates from
            // repeated OpenDialog calls all close.
            foreach (GameScreen s in fgGame.Get.ScreenManager.GetScreens())
            {
                if (s is fgDialogScreen && ((fgDialogScreen)s).MenuDialog == md)
                {
                    s.ExitScreen();
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            _sprite_batch = new SpriteBatch(GraphicsDevice);
            // FontButtons must be loaded here because DrawText compares the font against it to
            // choose the vertical anchor, and DrawButton draws with it.
            FontButtons = fgGame.Get.Content.Load<SpriteFont>("font/xboxControllerSpriteFont");
            _mouse_cursor = fgGame.Get.TryLoadContent<Texture2D>("img/cursor");
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            // Registers DebugDraw under key D1 with the label Interface.
            fgDebug.Get.AddDebugMenu(Keys.D1, "Interface", null, DebugDraw);
        }

        private void DebugDraw()
        {
            velralix.ScreenManager sm = fgGame.Get.ScreenManager;
            Vector2 mp = fgInput.Get.GetMousePos();
            // Walks every screen and skips those that are not dialog screens. For each menu item
            // whose bounding rectangle contains the mouse it prints rows at x 200, 10 pixels
            // apart, so overlapping items print on top of each other.
            for (int i = 0; i < sm.GetScreens().Length; i++)
            {
                fgDialogScreen ds = sm.GetScreens()[i] as fgDialogScreen;
                if (ds != null)
                {
                    for (int j = 0; j < ds.MenuDialog.Items.Count; j++)
                    {
                        fgMenuText item = ds.MenuDialog.Items[j];
                        if (item.ComputeBoundingRectangle().Contains((int)mp.X, (int)mp.Y))
                        {
                            fgDebug.Get.DrawText(new Vector2(200, 10), "Id:" + item.Id);
                            fgDebug.Get.DrawText(new Vector2(200, 20), "Pos:" + item.Pos.ToString());
                            fgDebug.Get.DrawText(new Vector2(200, 30), "GeneratedText: " + item.GeneratedText);
                            fgDebug.Get.DrawText(new Vector2(200, 40), "Visible: " + item.Visible);
                            fgDebug.Get.DrawText(new Vector2(200, 50), "Color: " + item.Color);
                            fgDebug.Get.DrawText(new Vector2(200, 60), "Alignemnt: " + item.TextAlignment);
                            // Only buttons have an Enabled flag, so this row appears only for
                            // them.
                            if (item is fgMenuButton)
                            {
                                fgDebug.Get.DrawText(new Vector2(200, 70), "Enabled: " + (item as fgMenuButton).Enabled);
                            }
                        }
                    }
                }
            }
        }

        public SpriteFont FontSmall { get; set; }
        public SpriteFont FontMedium { get; set; }
        public SpriteFont FontLarge { get; set; }
        public SpriteFont FontButtons { get; set; }

        //! Draw a text from the specified font
        public void DrawText(SpriteBatch sb, SpriteFont font,
            Vector2 pos, string output, TextAlignment ta, Color c)
        {
            DrawText(sb, font, pos, output, ta, c, 0.0f);
        }

        /// <summary>
        /// The origin given to DrawString is the point of the text that lands on pos, so alignment
        /// works by moving the origin rather than pos.
        /// </summary>
        public void DrawText(SpriteBatch sb, SpriteFont font,
            Vector2 pos, string output, TextAlignment ta, Color c, float angle)
        {
            Vector2 origin = Vector2.Zero;

            Vector2 string_size = font.MeasureString(output);

            // Ordinary fonts are anchored at the bottom of the measured text, and the button font
            // at its vertical middle. Example: a string measuring 101 by 20 with Center alignment
            // gets origin (50, 20) in a normal font and (50, 10) in FontButtons.
            if (font != FontButtons)
            {
                origin.Y = string_size.Y;
            }
            else
            {
                origin.Y = (int)(string_size.Y / 2.0f);
            }


            // Left, or any other alignment, keeps origin X at 0, so the text starts at pos.
            if (ta == TextAlignment.Right)
            {
                origin.X = string_size.X;
            }
            else if (ta == TextAlignment.Center)
            {
                origin.X = (int)(string_size.X / 2.0f);
            }

            // Scale is fixed at 1 and layer depth at 0.5; angle rotates the text around the
            // computed origin.
            sb.DrawString(font, output, pos, c, angle, origin, 1.0f, SpriteEffects.None, 0.50f);
        }

        /// <summary>
        /// While true, which is the default, the Enter and Back keys do not count as A and B, so
        /// only the mouse buttons and the gamepad trigger those actions.
        /// </summary>
        public static bool MouseControl = true;
        public static bool AIsPressed()
        {
            // Confirm: gamepad A, the left mouse button, or Enter only when MouseControl is off.
            return fgInput.Get.IsButtonPressed(Buttons.A) ||
                (MouseControl == false && fgInput.Get.IsKeyPressed(Keys.Enter)) ||
                fgInput.Get.IsMouseButtonPressed(fgInput.EMouseButton.LeftButton);
        }
        public static bool BIsPressed()
        {
            // Cancel: gamepad B, the right mouse button, or Backspace only when MouseControl is
            // off.
            return fgInput.Get.IsButtonPressed(Buttons.B) ||
                (MouseControl == false && fgInput.Get.IsKeyPressed(Keys.Back)) ||
                fgInput.Get.IsMouseButtonPressed(fgInput.EMouseButton.RightButton);
        }
        public static bool XIsPressed()
        {
            // Unlike A and B, the X and Y keys count whatever MouseControl is set to.
            return fgInput.Get.IsButtonPressed(Buttons.X) ||
                fgInput.Get.IsKeyPressed(Keys.X);
        }
        public static bool YIsPressed()
        {
            return fgInput.Get.IsButtonPressed(Buttons.Y) ||
                fgInput.Get.IsKeyPressed(Keys.Y);
        }
        public static bool PauseIsPressed()
        {
            return fgInput.Get.IsKeyPressed(Keys.Escape) || 
                fgInput.Get.IsButtonPressed(Buttons.Start) ||
                fgInput.Get.IsButtonPressed(Buttons.Back);
        }

        public static bool UnPauseIsPressed()
        {
            // Any pause input also unpauses, and so does cancel.
            return PauseIsPressed() || BIsPressed();
        }

        public static bool UpIsPressed()
        {
            // The Pressed helpers accept a direction from any pad item or the matching arrow key;
            // the Down helpers below query only fgInput's direction state and check no key here.
            return fgInput.Get.IsDirectionPressed(fgInput.EDir.UP, fgInput.EPadItem.ALL) ||
                fgInput.Get.IsKeyPressed(Keys.Up);
        }
        public static bool DownIsPressed()
        {
            return fgInput.Get.IsDirectionPressed(fgInput.EDir.DOWN, fgInput.EPadItem.ALL) ||
                fgInput.Get.IsKeyPressed(Keys.Down);
        }
        public static bool LeftIsPressed()
        {
            return fgInput.Get.IsDirectionPressed(fgInput.EDir.LEFT, fgInput.EPadItem.ALL) ||
                fgInput.Get.IsKeyPressed(Keys.Left);
        }
        public static bool RightIsPressed()
        {
            return fgInput.Get.IsDirectionPressed(fgInput.EDir.RIGHT, fgInput.EPadItem.ALL) ||
                fgInput.Get.IsKeyPressed(Keys.Right);
        }
        public static bool UpIsDown()
        {
            return fgInput.Get.IsDirectionDown(fgInput.EDir.UP);
        }
        public static bool DownIsDown()
        {
            return fgInput.Get.IsDirectionDown(fgInput.EDir.DOWN);
        }
        public static bool LeftIsDown()
        {
            return fgInput.Get.IsDirectionDown(fgInput.EDir.LEFT);
        }
        public static bool RightIsDown()
        {
            return fgInput.Get.IsDirectionDown(fgInput.EDir.RIGHT);
        }

        public void DrawCursor()
        {
            // Runs its own Begin and End on the game's SpriteBatch with the resolution transform,
            // so it must not be called while that batch is already begun.
            if (_mouse_cursor != null)
            {
                fgGame.Get.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                    SamplerState.LinearClamp,
                    DepthStencilState.None,
                    RasterizerState.CullCounterClockwise,
                    null,
                    Resolution.GetTransformationMatrix());

                // Shifted 8 pixels up and left, so the image sits around the mouse position
                // instead of starting at it.
                fgGame.Get.SpriteBatch.Draw(_mouse_cursor, fgInput.Get.GetMousePos() - new Vector2(8, 8),
                    new Color(CursorAlpha, CursorAlpha, CursorAlpha, CursorAlpha));
                
                fgGame.Get.SpriteBatch.End();
            }
        }

        /// <summary>
        /// Returns an empty string whatever it is given, so no extra game text is produced.
        /// </summary>
        public string EmptyGameTextsCallback(fgMenuDialog dialog, fgMenuText text, SpriteBatch sb, Vector2 pos_dlg, byte alpha)
        {
            return "";
        }
    }
}
