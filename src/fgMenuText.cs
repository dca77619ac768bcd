using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// Base of every dialog item: the game's text for Id with the dialog's {variables} put in,
    /// drawn at Pos through fgInterface.DrawText.
    /// </summary>
    public class fgMenuText
    {
        public string Id = "";
        public Vector2 Pos;
        public Color Color = fgInterface.Get.DefaultColor;
        public bool Visible = true;
        public TextAlignment TextAlignment = TextAlignment.Left;

        //! Hover animation run by Update; a click while hovered sends its Message
        [ContentSerializerIgnore]
        public fgMenuInteraction Interaction;

        protected string _generated_text = "";
        protected float _alpha = 1.0f;
        private string _message_to_send = "";

        public fgMenuText()
        {
        }

        public fgMenuText(string rsc_name, Vector2 pos, TextAlignment alignment)
        {
            Id = rsc_name;
            Pos = pos;
            TextAlignment = alignment;
        }

        public fgMenuText(fgMenuText src)
        {
            Id = src.Id;
            Pos = src.Pos;
            Color = src.Color;
            Visible = src.Visible;
            TextAlignment = src.TextAlignment;
            _generated_text = src._generated_text;
        }

        [ContentSerializerIgnore]
        public string GeneratedText
        {
            get { return _generated_text; }
        }

        //! Message the dialog sends after this frame's Update, "" when none
        [ContentSerializerIgnore]
        public string MessageToSend
        {
            get { return _message_to_send; }
        }

        public void SetAlpha(float alpha)
        {
            _alpha = alpha;
        }

        public virtual SpriteFont GetFont()
        {
            return fgInterface.Get.FontMedium;
        }

        //! The game's text for Id, each {name} replaced by its variable: ERR when not set, unless disableERR
        public virtual void GenerateText(List<fgTextVariables> variables, bool disableERR)
        {
            _generated_text = Regex.Replace(fgGame.Get.GetString(Id), @"\{(\w+)\}", m =>
            {
                fgTextVariables variable = variables.Find(v => v.Name == m.Groups[1].Value);
                return variable != null ? variable.Value : (disableERR ? m.Value : "ERR");
            });
        }

        public virtual void Update(float delta_time)
        {
            _message_to_send = "";
            if (Interaction != null)
            {
                Interaction.Update(delta_time);
                if (Interaction.Overed && fgInput.Get.IsMouseButtonPressed(fgInput.EMouseButton.LeftButton))
                {
                    _message_to_send = Interaction.Message;
                }
            }
        }

        public virtual void Draw(fgMenuDialog dialog, SpriteBatch sb, Vector2 pos_dlg, byte alpha, float angle)
        {
            DrawText(dialog, sb, pos_dlg, alpha, angle, Color);
        }

        //! Draws the generated text, or the game's text when its GameTextsCallback gives one
        protected void DrawText(fgMenuDialog dialog, SpriteBatch sb, Vector2 pos_dlg, byte alpha, float angle, Color color)
        {
            string text = _generated_text;
            GameTextsCallback game_texts = fgInterface.Get.GameTextsCallback;
            if (game_texts != null)
            {
                string game_text = game_texts(dialog, this, sb, pos_dlg, alpha);
                if (game_text != "")
                {
                    text = game_text;
                }
            }
            fgInterface.Get.DrawText(sb, GetFont(), Pos + pos_dlg, text, TextAlignment, color * (_alpha * alpha / 255.0f), angle);
        }

        //! The rectangle Draw covers, in fgInput's mouse coordinates
        public virtual Rectangle ComputeBoundingRectangle()
        {
            SpriteFont font = GetFont();
            Vector2 size = font.MeasureString(_generated_text);
            // An empty text still covers one line, so an empty input can be clicked.
            size.Y = System.Math.Max(size.Y, font.LineSpacing);
            // Same anchoring as fgInterface.DrawText.
            int left = TextAlignment == TextAlignment.Right ? (int)size.X : (TextAlignment == TextAlignment.Center ? (int)(size.X / 2.0f) : 0);
            int top = font != fgInterface.Get.FontButtons ? (int)size.Y : (int)(size.Y / 2.0f);
            return new Rectangle((int)Pos.X - left, (int)Pos.Y - top, (int)size.X, (int)size.Y);
        }
    }
}
