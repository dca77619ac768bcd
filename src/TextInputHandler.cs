using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velralix
{
    /// <summary>
    /// Takes the characters typed in the game window into a text input while it has focus, until
    /// disposed.
    /// </summary>
    public class TextInputHandler : IDisposable
    {
        private fgTextInput _input;
        private SpriteFont _font;

        //! Last character the window sent while the input had focus
        public char LastKeyHandled;

        //! window_handle is the game window's, whose TextInput events are taken
        public TextInputHandler(IntPtr window_handle, fgTextInput input, SpriteFont font)
        {
            _input = input;
            _font = font;
            fgGame.Get.Window.TextInput += _OnTextInput;
        }

        public void Dispose()
        {
            fgGame.Get.Window.TextInput -= _OnTextInput;
        }

        //! Tab moves the dialog's focus; otherwise a placeholder is cleared first, then backspace
        //! deletes and a character the font holds is added
        private void _OnTextInput(object sender, TextInputEventArgs e)
        {
            if (!_input.HasFocus())
            {
                return;
            }
            LastKeyHandled = e.Character;

            if (e.Key == Keys.Tab)
            {
                _input.GetDialog().ChangeTextInputFocus();
                return;
            }

            StringBuilder text = _input.GetStringBuilder();
            if (_input.NextCharRemovesAll)
            {
                _input.NextCharRemovesAll = false;
                text.Clear();
            }

            if (e.Key == Keys.Back)
            {
                if (text.Length > 0)
                {
                    text.Length--;
                }
            }
            else if (_font.Characters.Contains(e.Character))
            {
                text.Append(e.Character);
            }
        }
    }
}
