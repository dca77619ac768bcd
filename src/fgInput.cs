/*
 * Keeps this frame's and last frame's keyboard, mouse and first pad states, so a press is found as
 * down now and up before. The GameTime Update polls the devices, and the other Update takes the
 * states directly; either one shifts the current states to the old ones. Directions combine the
 * d-pad and the left stick, and the mouse position is mapped back into ScreenSize coordinates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace velralix
{
    /// <summary>
    /// Reads keyboard, mouse and first pad once a frame, before the other components; "pressed"
    /// means down this frame and up the frame before.
    /// </summary>
    public class fgInput : fgLib
    {
        public enum EMouseButton
        {
            LeftButton,
            RightButton,
        }

        public enum EDir
        {
            UP,
            DOWN,
            LEFT,
            RIGHT,
        }

        //! Which pad controls give a direction: ALL is the d-pad and the left stick
        public enum EPadItem
        {
            ALL,
        }

        static private fgInput _this = null;

        private KeyboardState _keyboard, _old_keyboard;
        private MouseState _mouse, _old_mouse;
        private GamePadState _pad, _old_pad;

        public static fgInput Get
        {
            get { return fgInput._this; }
        }

        public fgInput(int update_order)
            : base(update_order)
        {
            _this = this;
        }

        public override void Update(GameTime gameTime)
        {
            Update(Keyboard.GetState(), Mouse.GetState(), GamePad.GetState(PlayerIndex.One));
            base.Update(gameTime);
        }

        //! Takes this frame's device states; the previous ones become last frame's
        public void Update(KeyboardState keyboard, MouseState mouse, GamePadState pad)
        {
            // Before the first update, the old states are default ones with every key and button
            // up, so anything held at start reads as pressed on the first frame.
            _old_keyboard = _keyboard;
            _old_mouse = _mouse;
            _old_pad = _pad;
            _keyboard = keyboard;
            _mouse = mouse;
            _pad = pad;
        }

        public bool IsKeyPressed(Keys key)
        {
            return _keyboard.IsKeyDown(key) && _old_keyboard.IsKeyUp(key);
        }

        public bool IsButtonPressed(Buttons button)
        {
            return _pad.IsButtonDown(button) && _old_pad.IsButtonUp(button);
        }

        public bool IsMouseButtonPressed(EMouseButton button)
        {
            if (button == EMouseButton.LeftButton)
            {
                return _mouse.LeftButton == ButtonState.Pressed && _old_mouse.LeftButton == ButtonState.Released;
            }
            // Any value other than LeftButton is read as the right button.
            return _mouse.RightButton == ButtonState.Pressed && _old_mouse.RightButton == ButtonState.Released;
        }

        public bool IsDirectionPressed(EDir dir, EPadItem item)
        {
            // Either the d-pad or the left stick counts; each is edge-tested on its own.
            return IsButtonPressed(_DPad(dir)) || IsButtonPressed(_Stick(dir));
        }

        public bool IsDirectionDown(EDir dir)
        {
            // This is held, not just pressed, and reads the pad only, no keyboard keys.
            return _pad.IsButtonDown(_DPad(dir)) || _pad.IsButtonDown(_Stick(dir));
        }

        //! Mouse position in ScreenSize coordinates, where the interface draws
        public Vector2 GetMousePos()
        {
            // Undoes Resolution's scale: with a 1920x1080 back buffer and the 1280x720 ScreenSize
            // the scale is 1.5, so a pointer at (960, 540) reads (640, 360).
            return Vector2.Transform(new Vector2(_mouse.X, _mouse.Y), Matrix.Invert(Resolution.GetTransformationMatrix()));
        }

        public Point GetMousePoint()
        {
            Vector2 pos = GetMousePos();
            // The casts truncate toward zero.
            return new Point((int)pos.X, (int)pos.Y);
        }

        private static Buttons _DPad(EDir dir)
        {
            switch (dir)
            {
                case EDir.UP: return Buttons.DPadUp;
                case EDir.DOWN: return Buttons.DPadDown;
                case EDir.LEFT: return Buttons.DPadLeft;
                // RIGHT and any value outside the enum fall here.
                default: return Buttons.DPadRight;
            }
        }

        private static Buttons _Stick(EDir dir)
        {
            switch (dir)
            {
                case EDir.UP: return Buttons.LeftThumbstickUp;
                case EDir.DOWN: return Buttons.LeftThumbstickDown;
                case EDir.LEFT: return Buttons.LeftThumbstickLeft;
                default: return Buttons.LeftThumbstickRight;
            }
        }
    }
}
