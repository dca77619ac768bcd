/*
 * Animates a menu item and tracks mouse hover. Each Update advances a timer and oscillates the
 * item's position around where it stood at construction. It can also pulse the item's alpha, and
 * it sets Overed and the item's color from whether the mouse lies inside the item's bounding
 * rectangle.
 */
using System;
using System.Linq;

namespace velralix
{
    public class fgMenuInteraction
    {
        public enum EAnimType
        {
            None,
            Horizontal,
            Vertical,
        }
        private EAnimType _anim_type;
        private float _anim_value_max;
        private bool _b_alpha_sine;
        private float _time;

        private fgMenuText _item;
        public String Message
        {
            get
            {
                return _message;
            }
        }

        private Microsoft.Xna.Framework.Color _overed_color = Microsoft.Xna.Framework.Color.White;
        private string _message = "";

        public bool Overed;


        private Microsoft.Xna.Framework.Vector2 _initial_pos = Microsoft.Xna.Framework.Vector2.Zero;
        private Microsoft.Xna.Framework.Color _initial_color;
        public fgMenuInteraction(fgMenuText item, EAnimType anim_type, float anim_value_max, bool b_alpha_sine, Microsoft.Xna.Framework.Color overed_color, String message)
        {
            _item = item;
            _anim_type = anim_type;
            _anim_value_max = anim_value_max;
            _b_alpha_sine = b_alpha_sine;
            _overed_color = overed_color;
            _message = message;

            // Position and color are captured only once. Any later change to the item's position
            // is overwritten by the animation on the animated axis, and the color is reset every
            // Update.
            _initial_pos = _item.Pos;
            _initial_color = _item.Color;
        }

        public void Update(float delta_time)
        {
            _time += delta_time;
            // The cosine swings between -max and +max. Example: with max 4, at time 0 val is +4,
            // so a Horizontal item sits 4 units right of its start. With None the item does not
            // move.
            float val = (float)Math.Cos(_time * 10.5f) * _anim_value_max;
            switch (_anim_type)
            {
                case EAnimType.Horizontal:
                    _item.Pos.X = _initial_pos.X + val;
                    break;
                case EAnimType.Vertical:
                    _item.Pos.Y = _initial_pos.Y + val;
                    break;
            }
            if (_b_alpha_sine)
            {
                // Alpha pulses between 0.4 and 1.0, at a different rate from the movement.
                _item.SetAlpha((float)Math.Cos(_time * 8.5f) * 0.3f + 0.7f);
            }

            Microsoft.Xna.Framework.Point mp = fgInput.Get.GetMousePoint();
            Overed = _item.ComputeBoundingRectangle().Contains(mp);
            _item.Color = Overed ? _overed_color : _initial_color;
        }
    }
}
