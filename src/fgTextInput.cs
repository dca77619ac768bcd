/*
 * Menu text item that edits a string. Open creates a TextInputHandler on the game window for this
 * item, and the typed characters build up in a StringBuilder. Each Update copies that buffer into
 * the displayed text, and Draw adds a blinking caret while the item has focus. Close disposes the
 * handler and drops focus, so it needs a prior Open.
 */
using System.Linq;
using System.Text;

namespace velralix
{
    public class fgTextInput : fgMenuText
    {
        private TextInputHandler _handler;
        private StringBuilder _input_string = new StringBuilder();

        public StringBuilder GetStringBuilder()
        {
            return _input_string;
        }

        private float _blinker = 0.0f;

        /// <summary>
        /// Optional lets content files leave this field out.
        /// </summary>
        [Microsoft.Xna.Framework.Content.ContentSerializerAttribute(Optional = true)]
        public bool NextCharRemovesAll;

        private bool _focus;
        public void SetFocus(bool b)
        {
            _focus = b;
        }
        public bool HasFocus()
        {
            return _focus;
        }

        private fgMenuDialog _dialog;
        public fgMenuDialog GetDialog()
        {
            return _dialog;
        }

        [Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
        public char LastKeyHandled
        {
            set
            {
                // With no handler open, writes are dropped and reads return the null character.
                if (_handler != null)
                    _handler.LastKeyHandled = value;
            }
            get
            {
                if (_handler != null)
                    return _handler.LastKeyHandled;
                else return '\0';
            }
        }

        public fgTextInput()
        {
        }

        public fgTextInput(string rsc_name, Microsoft.Xna.Framework.Vector2 pos)
            : base(rsc_name, pos, velralix.TextAlignment.Center)
        {
        }

        public void Open(fgMenuDialog dialog)
        {
            // Open always starts from an empty buffer, even after SetText.
            _input_string.Clear();
            _dialog = dialog;

            _handler = new TextInputHandler(fgGame.Get.Window.Handle, this, GetFont());
        }
        public void Close()
        {
            // The handler exists only between Open and Close.
            _handler.Dispose();
            _handler = null;
            SetFocus(false);
        }

        public override void Update(float delta_time)
        {
            base.Update(delta_time);

            _blinker += delta_time;

            _generated_text = _input_string.ToString();
        }

        public override void Draw(fgMenuDialog dialog, Microsoft.Xna.Framework.Graphics.SpriteBatch sb, Microsoft.Xna.Framework.Vector2 pos_dlg, byte alpha, float angle)
        {
            base.Draw(dialog, sb, pos_dlg, alpha, angle);

            // The caret blinks with a half-second period and shows while the tenths digit is 0 to
            // 5. Example: _blinker 0.33 gives 6.6, value 6, so it is hidden; 0.52 gives 10.4,
            // value 0, so it is shown.
            int value = (int)(_blinker * 2.0f * 10.0f);
            value %= 10;
            if (value < 6 && _focus)
            {
                Microsoft.Xna.Framework.Rectangle r = ComputeBoundingRectangle();
                // A bar 6 pixels wide and one line tall, placed just right of the text's bounding
                // rectangle and tinted with the item color.
                Microsoft.Xna.Framework.Rectangle dest = new Microsoft.Xna.Framework.Rectangle(r.X + r.Width, r.Y, 
                    6, 
                    GetFont().LineSpacing);
                sb.Draw(fgDraw.Get.BlankTexture, dest, null, Color, angle, new Microsoft.Xna.Framework.Vector2(0.5f, 0.5f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
            }
        }

        public void SetText(string text)
        {
            SetText(text, false);
        }

        public void SetText(string text, bool next_char_removes_all)
        {
            // The one-argument overload clears this flag. The displayed text is updated at once,
            // without waiting for the next Update.
            NextCharRemovesAll = next_char_removes_all;
            _input_string.Clear();
            _input_string.Append(text);
            _generated_text = text;
            
        }
    }
}
