/*
 * Menu item that shows a gamepad button as a single glyph of the button font. Its Id holds a
 * button name, and GenerateText maps that name to one character. The static helpers turn Buttons
 * values into the same characters, which fgInterface.DrawButton uses.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace velralix
{
    public class fgMenuX360Button : fgMenuText
    {

        public fgMenuX360Button() : base() { }
        public fgMenuX360Button(string Button, Vector2 pos) : base(Button, pos, TextAlignment.Center) { }

        public override SpriteFont GetFont()
        {
            return fgInterface.Get.FontButtons;
        }

        /// <summary>
        /// Ignores the text variables and the error flag; the displayed text is only the glyph for
        /// Id.
        /// </summary>
        public override void GenerateText(List<fgTextVariables> ltv, bool disableERR)
        {
            _generated_text = ButtonNameToText(Id);
        }

        public static string ButtonToText(Buttons button)
        {
            // Starts from the enum name and swaps stick, shoulder, trigger and d-pad names for the
            // short forms the table below expects.
            string n = button.ToString();

            if (button == Buttons.LeftStick) n = "LS";
            // All four d-pad directions share one glyph.
            if (button == Buttons.DPadLeft || button == Buttons.DPadRight ||
                button == Buttons.DPadUp || button == Buttons.DPadDown) n = "DPAD";
            // Each of these overrides the name from ToString.
            if (button == Buttons.RightStick) n = "RS";
            if (button == Buttons.RightShoulder) n = "RB";
            if (button == Buttons.LeftShoulder) n = "LB";
            if (button == Buttons.RightTrigger) n = "RT";
            if (button == Buttons.LeftTrigger) n = "LT";

            // Uppercasing makes enum names such as Start and Back match the table. Example:
            // LeftShoulder becomes LB, which maps to '-'.
            return ButtonNameToText(n.ToUpper());
        }

        public static string ButtonNameToText(string button_name)
        {
            switch (button_name)
            {
                case "LS": return " ";
                case "DPAD": return "!";
                case "RS": return "\"";
                case "BACK": return "#";
                case "GUIDE": return "$";
                case "START": return "%";
                case "X": return "&";
                case "A": return "\'";
                case "Y": return "(";
                case "B": return ")";
                case "RB": return "*";
                case "RT": return "+";
                case "LT": return ",";
                case "LB": return "-"; 
                // Any name not listed, such as the other thumbstick directions, gets the same
                // character as GUIDE.
                default: return "$";
            }
        }

    }
}
