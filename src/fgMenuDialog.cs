/*
 * Menu dialog built from serialized content: a list of texts, buttons, images and text inputs,
 * sending messages to a callback when a button is confirmed or a global key pressed. Instances
 * from the parameterless or name constructor join fgInterface.Get.Dialogs. LoadContent loads the
 * background and decides whether vertical focus may wrap; Open sorts the items into reading order,
 * sets first focus, keeps the callback and hands the dialog to fgInterface. Update then runs each
 * frame, moving focus by direction keys or under the pointer and sending messages; Draw paints it,
 * and Close undoes Open.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace velralix
{
    public class fgMenuDialog
    {
        /// <summary>
        /// Stays null when no background name is set or neither load path finds a texture, and Draw
        /// then skips the background.
        /// </summary>
        Texture2D _bg_texture;

        /// <summary>
        /// Handed to every GenerateText call along with Variables.
        /// </summary>
        [ContentSerializerIgnore]
        public bool DisableERR;

        public string Name = "";
        public string BackgroundTextureName = "";
        /// <summary>
        /// Handed to each item's GenerateText; filled through SetVariable.
        /// </summary>
        private List<fgTextVariables> _variables = new List<fgTextVariables>();
        [ContentSerializerIgnore]
        public List<fgTextVariables> Variables
        {
            get
            {
                return _variables;
            }
        }

        /// <summary>
        /// Kept sorted by ComparefgMenuTexts from Open on, so list order is reading order and the
        /// index-based navigation in Update follows it.
        /// </summary>
        public List<fgMenuText> Items = new List<fgMenuText>();

        /// <summary>
        /// Sent on A when no button has focus; B, X and Y send theirs whenever non-empty. An empty
        /// string makes the key do nothing.
        /// </summary>
        public string GlobalAMessage = "";
        public string GlobalBMessage = "";
        
        [ContentSerializer(Optional = true)]
        public string GlobalXMessage = "";
        [ContentSerializer(Optional = true)]
        public string GlobalYMessage = "";

        [ContentSerializer(Optional = true)]
        public bool Transition = true;

        [ContentSerializerIgnore]
        public bool IsOpen
        {
            get
            {
                return _b_open;
            }
        }

        /// <summary>
        /// Set by Open; until then _SendMsg drops every message.
        /// </summary>
        fgUIMessageCbk _msg_cbk;

        bool _b_open;

        [ContentSerializerIgnore]
        public fgMenuDialogDrawCbk DrawCallback { get; set; }
        [ContentSerializerIgnore]
        public fgMenuDialogDrawCbk PreDrawCallback { get; set; }
        [ContentSerializerIgnore]
        public fgMenuDialogFocusCbk FocusCallback { get; set; }

        /// <summary>
        /// Null under mouse control while the pointer is over no enabled button, and right after
        /// Open when mouse control is on.
        /// </summary>
        fgMenuButton _focused_button;
        [ContentSerializerIgnore]
        public fgMenuButton FocusedButton { get { return _focused_button; } }

        /// <summary>
        /// Focus held before the latest change; reset to null by Open and Close.
        /// </summary>
        fgMenuButton _last_focused_button;
        [ContentSerializerIgnore]
        public fgMenuButton LastFocusedButton { get { return _last_focused_button; } }
        
        fgTextInput _focused_text_input;

        /// <summary>
        /// Seconds since focus last moved; Update adds delta_time, and Open and each focus change
        /// reset it.
        /// </summary>
        float _time_since_last_focus_change;
        public float TimeSinceLastFocusChange { get { return _time_since_last_focus_change; } }
        /// <summary>
        /// Set by the parameterless ChangeTextInputFocus and consumed on the next Update, which
        /// moves text focus then.
        /// </summary>
        bool _b_change_focus;

        /// <summary>
        /// Cleared by LoadContent when two buttons share a row; no shown code sets it back to true.
        /// </summary>
        bool _b_allow_up_down_loop = true;
        
        /// <summary>
        /// Registration only happens when fgInterface.Get exists, so a dialog made before that is
        /// not added here.
        /// </summary>
        public fgMenuDialog()
        {
            Name = "";
            
            if(fgInterface.Get != null)
                fgInterface.Get.Dialogs.Add(this);
        }

        /**
         * @brief Dirty but needed (because dialog is read from xml file)
         */
        public void SetFocusedButton(string btn_message)
        {
            _focused_button = FindButtonByMessage(btn_message);
        }
        
        /// <summary>
        /// Plain fgMenuText items are copied; buttons, inputs, images and other subclasses are
        /// shared with src by reference. Variables, Transition and DisableERR are not copied, and
        /// unlike the other two constructors this one does not join fgInterface.Get.Dialogs.
        /// </summary>
        public fgMenuDialog(fgMenuDialog src)
        {
            Name = src.Name;
            BackgroundTextureName = src.BackgroundTextureName;

            for (int a = 0; a < src.Items.Count; a++)
            {
                // An exact type test, so every subclass falls to the shared-reference branch.
                if (src.Items[a].GetType() == typeof(fgMenuText))
                {
                    Items.Add(new fgMenuText(src.Items[a]));
                }
                else
                {
                    Items.Add(src.Items[a]);
                }
            }

            DrawCallback = src.DrawCallback;
            PreDrawCallback = src.PreDrawCallback;
            FocusCallback = src.FocusCallback;

            GlobalAMessage = src.GlobalAMessage;
            GlobalBMessage = src.GlobalBMessage;
            GlobalXMessage = src.GlobalXMessage;
            GlobalYMessage = src.GlobalYMessage;
        }

        public fgMenuDialog(string name)
        {
            Name = name;
            
            if(fgInterface.Get != null)
                fgInterface.Get.Dialogs.Add(this);
        }
        
        ~fgMenuDialog()
        {
            if(fgInterface.Get != null)
                fgInterface.Get.Dialogs.Remove(this);
        }
        
        /// <summary>
        /// Each button loads its own content, and each button is compared once with every later
        /// one; any shared Y turns off wrap-around focus in Update.
        /// </summary>
        public void LoadContent()
        {
            LoadBackgroundTexture();

            for (int cpt = 0; cpt < Items.Count; cpt++)
            {
                fgMenuButton mb = Items[cpt] as fgMenuButton;

                if (mb != null)
                {
                    mb.LoadContent();
                    
                    for (int cpt2 = cpt + 1; cpt2 < Items.Count; cpt2++)
                    {
                        fgMenuButton mb2 = Items[cpt2] as fgMenuButton;

                        if (mb2 != null && mb.Pos.Y == mb2.Pos.Y)
                        {
                            _b_allow_up_down_loop = false;
                        }
                    }
                }
            }
        }
        
        public void LoadBackgroundTexture()
        {
            if (BackgroundTextureName != null && BackgroundTextureName != "")
            {
                // The dlg/ folder is tried first and the bare name second: a name of title loads
                // dlg/title if found, else title.
                _bg_texture = fgGame.Get.TryLoadContent<Texture2D>("dlg/" + BackgroundTextureName);

                if (_bg_texture == null)
                {
                    _bg_texture = fgGame.Get.TryLoadContent<Texture2D>(BackgroundTextureName);
                }
            }
            else
            {
                _bg_texture = null;
            }
        }

        /// <summary>
        /// Orders images before all other items, then by Y, then by X. Example: (100,50) against
        /// (20,80) gives -1 on Y alone; with equal Y the X values decide, and the same reference
        /// gives 0.
        /// </summary>
        static int ComparefgMenuTexts(fgMenuText t1, fgMenuText t2)
        {
            if(t1 == t2)
                return 0;

            if(t1 is fgMenuImage && ! (t2 is fgMenuImage))
                return -1;
            if(! (t1 is fgMenuImage) && t2 is fgMenuImage)
                return 1;

            if(t1.Pos.Y > t2.Pos.Y)
                return 1;
            if(t1.Pos.Y < t2.Pos.Y)
                return -1;

            if(t1.Pos.X > t2.Pos.X)
                return 1;
            if(t1.Pos.X < t2.Pos.X)
                return -1;

            return 0;
        }

        public void Open(fgUIMessageCbk callback)
        {
            Open(callback, EBGFX.BLOOM);
        }

        /// <summary>
        /// ebgfx goes straight to fgInterface.Get.OpenDialog; the one-argument overload passes
        /// EBGFX.BLOOM.
        /// </summary>
        public void Open(fgUIMessageCbk callback, EBGFX ebgfx)
        {
            int cpt;
            
            fgLogger.Log("OpenDialog " + Name);
            
            _msg_cbk = callback;
            _b_open = true;
            
            // Sorting on every Open keeps Items in reading order even when items were added since
            // the last one.
            Items.Sort(ComparefgMenuTexts);
            
            // Every text input is opened, and only the first in sorted order gets focus.
            bool set_focus = false;
            for (cpt = 0; cpt < Items.Count; cpt++)
            {
                fgTextInput ti = Items[cpt] as fgTextInput;

                if(ti != null)
                {
                    ti.Open(this); 

                    if(!set_focus)
                    {
                        ti.SetFocus(true);
                        set_focus = true;
                    }
                }
            }
            
            // Texts are generated after the sort with whatever Variables hold now; later
            // SetVariable calls need GenerateTexts or GenerateSingleText to show.
            GenerateTexts();

            _focused_button = null;

            // Without mouse control the first button in reading order gets focus; with it, focus
            // waits for the pointer in Update.
            if (!fgInterface.MouseControl)
            {
                for (cpt = 0; cpt < Items.Count; cpt++)
                {
                    if (Items[cpt] is fgMenuButton)
                    {
                        _focused_button = (fgMenuButton)Items[cpt];
                        break;
                    }
                }
            }

            _last_focused_button = null;

            _time_since_last_focus_change = 0;

            fgInterface.Get.OpenDialog(this, ebgfx);
        }

        public void ChangeTextInputFocus()
        {
            _b_change_focus = true;
        }

        /// <summary>
        /// Clears focus from every input that has it, remembering the last one's index, then gives
        /// focus to wished_new_one or, when that is null, to the next input after that index.
        /// Example with five items and focus at 2: cpt runs 3 to 6, so positions 3, 4, 0 and 1 are
        /// tried and 2 is skipped; if 2 is the only input, none keeps focus.
        /// </summary>
        public void ChangeTextInputFocus(fgTextInput wished_new_one)
        {
            int cpt;
            
            int current = -1;
            for (cpt = 0; cpt < Items.Count; cpt++)
            {
                fgTextInput ti = Items[cpt] as fgTextInput;

                if (ti != null && ti.HasFocus())
                {
                    ti.SetFocus(false);
                    current = cpt;
                }
            }

            if (wished_new_one == null)
            {
                // Loop stops one short of a full turn, so the input that had focus is not picked
                // again; with nothing focused it covers the whole list.
                for (cpt = current + 1; cpt < System.Math.Max(current, 0) + Items.Count; cpt++)
                {
                    int pos = cpt % Items.Count;
                    fgTextInput ti = Items[pos] as fgTextInput;

                    if (ti != null)
                    {
                        ti.SetFocus(true);
                        break;
                    }
                }
            }
            else
            {
                wished_new_one.SetFocus(true);
            }
        }

        public void GenerateTexts()
        {
            foreach (fgMenuText item in Items)
            {
                item.GenerateText(Variables, DisableERR);
            }
        }

        /// <summary>
        /// Adds the variable when the name is new, else overwrites its value; no text is
        /// regenerated here.
        /// </summary>
        public void SetVariable(string variable, string value)
        {
            fgTextVariables var = FindVariable(variable);
            
            if(var == null)
            {
                Variables.Add(new fgTextVariables(variable, value));
                return;
            }

            var.Value = value;
        }

        /// <summary>
        /// Does nothing when no item has that Id.
        /// </summary>
        public void GenerateSingleText(string text_id)
        {
            fgMenuText item_to_generate = FindItemById(text_id);
            
            if(item_to_generate != null)
            {
                item_to_generate.GenerateText(Variables, DisableERR);
            }
        }

        /// <summary>
        /// Does nothing when not open. _focused_button is kept, though the next Open resets it.
        /// </summary>
        public void Close()
        {
            if(_b_open)
            {
                int cpt;
                fgLogger.Log("CloseDialog " + Name);
                for (cpt = 0; cpt < Items.Count; cpt++)
                {
                    fgTextInput ti = Items[cpt] as fgTextInput;

                    if(ti != null)
                        ti.Close();
                }
                
                _last_focused_button = null;
                
                _b_open = false;
                
                fgInterface.Get.CloseDialog(this);
            }
        }

        /// <summary>
        /// Called once per frame with elapsed seconds. Under keyboard or pad control focus steps
        /// between enabled buttons by direction; under mouse control it follows the pointer, and
        /// only in that mode are items updated and their MessageToSend polled. A, B, X and Y are
        /// handled after either mode.
        /// </summary>
        public void Update(float delta_time)
        {
            int cpt;
            _time_since_last_focus_change += delta_time;
            
            if(_b_change_focus)
            { 
                _b_change_focus = false;
                ChangeTextInputFocus(null);
            }

            bool b_force_up_or_down = false;

            // A focused button that became disabled forces a move as if Down or Right were
            // pressed, so focus leaves it.
            if (_focused_button != null && !_focused_button.Enabled)
                b_force_up_or_down = true;

            if (!fgInterface.MouseControl)
            {
                if (_focused_button != null)
                {
                    fgMenuButton old_btn = _focused_button;
                    
                    // Position of the focused button in the sorted list; earlier items lie above
                    // or left of it, later ones below or right.
                    int focus_position = Items.FindIndex(mt => mt == this._focused_button);
                    
                    if (fgInterface.UpIsPressed() || fgInterface.LeftIsPressed())
                    {
                        // Walks back from the focus to the nearest enabled button whose direction
                        // falls in the pressed key's angle range.
                        for (cpt = focus_position - 1; cpt >= 0; cpt--)
                        {
                            if (Items[cpt] is fgMenuButton && ((fgMenuButton)Items[cpt]).Enabled)
                            {
                                Vector2 direction = Items[cpt].Pos - _focused_button.Pos;
                                direction.Normalize();
                                float ang = fgMath.ComputeAngleWithVector100(direction);
                                
                                // Angles are measured by fgMath.ComputeAngleWithVector100; Up
                                // accepts 225 to 315 degrees, Left 135 to 225.
                                if ((fgInterface.UpIsPressed() &&
                                     (ang >= MathHelper.ToRadians(180 + 45) &&
                                      ang <= MathHelper.ToRadians(360 - 45)))
                                    ||
                                    (fgInterface.LeftIsPressed() &&
                                     (ang >= MathHelper.ToRadians(90 + 45) &&
                                      ang <= MathHelper.ToRadians(180 + 45))))
                                {
                                    _focused_button = (fgMenuButton)Items[cpt];
                                    break;
                                }
                            }
                        }

                        // Nothing found upward: when wrapping is allowed, this loop has no break
                        // and so ends on the last enabled button in the list, wrapping focus to
                        // the bottom. Holding Left prevents the wrap.
                        if (old_btn == _focused_button && _b_allow_up_down_loop && !fgInterface.LeftIsPressed())
                        {
                            for (cpt = focus_position + 1; cpt < Items.Count; cpt++)
                            {
                                if (Items[cpt] is fgMenuButton && ((fgMenuButton)Items[cpt]).Enabled)
                                {
                                    _focused_button = (fgMenuButton)Items[cpt];
                                }
                            }
                        }
                    }

                    if (fgInterface.DownIsPressed() || fgInterface.RightIsPressed() || b_force_up_or_down)
                    {
                        // Down accepts 45° to 135°, Right 315° through 0° to 45°; a forced move
                        // accepts either range.
                        for (cpt = focus_position + 1; cpt < Items.Count; cpt++)
                        {
                            if (Items[cpt] is fgMenuButton && ((fgMenuButton)Items[cpt]).Enabled)
                            {
                                Vector2 direction = Items[cpt].Pos - _focused_button.Pos;
                                direction.Normalize();
                                float ang = fgMath.ComputeAngleWithVector100(direction);
                                
                                if (((fgInterface.DownIsPressed()  || b_force_up_or_down) &&
                                     (ang >= MathHelper.ToRadians(45) &&
                                      ang <= MathHelper.ToRadians(90 + 45))) ||
                                    ((fgInterface.RightIsPressed() || b_force_up_or_down )&&
                                     (ang <= MathHelper.ToRadians(45) ||
                                      ang >= MathHelper.ToRadians(360 - 45))))
                                {
                                    _focused_button = (fgMenuButton)Items[cpt];
                                    break;
                                }
                            }
                        }

                        // The mirror wrap ends on the lowest-index enabled button, the top.
                        // Holding Right prevents it, but a forced move may wrap.
                        if (old_btn == _focused_button && _b_allow_up_down_loop && !fgInterface.RightIsPressed())
                        {
                            for (cpt = focus_position - 1; cpt >= 0; cpt--)
                            {
                                if (Items[cpt] is fgMenuButton && ((fgMenuButton)Items[cpt]).Enabled)
                                {
                                    _focused_button = (fgMenuButton)Items[cpt];
                                }
                            }
                        }
                    }

                    // A forced move changes focus silently, leaving last focus, the timer and the
                    // sound untouched.
                    if (_focused_button != old_btn && ! b_force_up_or_down)
                    {
                        _last_focused_button = old_btn;
                        _time_since_last_focus_change = 0.0f;

                        if (fgInterface.Get.PlaySound != null)
                            fgInterface.Get.PlaySound("ui_move");
                    }
                }
            }
            else
            {
                // The first enabled button in list order containing the pointer becomes the
                // candidate, and the scan stops there.
                Microsoft.Xna.Framework.Point mouse_point = fgInput.Get.GetMousePoint();
                fgMenuButton detected_btn = null;
                
                for (cpt = 0; cpt < Items.Count; cpt++)
                {
                    fgMenuButton mb = Items[cpt] as fgMenuButton;

                    if (mb != null && mb.Enabled)
                    {
                        Rectangle mb_rect = mb.ComputeBoundingRectangle();

                        if (mb_rect.Contains(mouse_point))
                        {
                            detected_btn = mb;
                            break;
                        }
                    }

                    fgTextInput ti = Items[cpt] as fgTextInput;

                    if (ti != null)
                    {
                        Rectangle ti_rect = ti.ComputeBoundingRectangle();

                        // Inputs narrower than 256 pixels are widened to 256 for the click test,
                        // so even a short or empty field has a 256-wide target.
                        if(ti_rect.Width < 256)
                        {
                            ti_rect.Width = 256;
                        }
                        
                        // A left click on an input moves text focus to it and also ends the scan.
                        if(ti_rect.Contains(mouse_point) && fgInput.Get.IsMouseButtonPressed(fgInput.EMouseButton.LeftButton))
                        {
                            ChangeTextInputFocus(ti);
                            break;
                        }
                    }

                }

                // The callback sees the pointer result and may replace it, null included.
                if (FocusCallback != null)
                {
                    detected_btn = FocusCallback(this, detected_btn);
                }

                // Items update in list order; the first with a non-empty MessageToSend has it
                // sent, and the items after it skip their update this frame.
                for (int cpt2 = 0; cpt2 < Items.Count; cpt2++)
                {
                    Items[cpt2].Update(delta_time);

                    string message_to_send = Items[cpt2].MessageToSend;
                    
                    if (message_to_send != "")
                    {
                        _SendMsg(message_to_send);
                        break; // tricky but effective
                    }
                }

                // Moving off every button sets focus to null; the sound plays only when focus
                // lands on a button.
                if (_focused_button != detected_btn)
                {
                    _last_focused_button = _focused_button;
                    _focused_button = detected_btn;
                    _time_since_last_focus_change = 0.0f;

                    if (fgInterface.Get.PlaySound != null && _focused_button != null)
                    {
                        fgInterface.Get.PlaySound("ui_move");
                    }
                }
            }
            
            // A comes first: it confirms the focused button, or sends GlobalAMessage when none has
            // focus. The valid sound plays only for a non-empty message, which is also the only
            // kind _SendMsg passes on.
            if (fgInterface.AIsPressed())
            {
                bool isok = false;
                
                if(_focused_button != null)
                {
                    if(_focused_button.MessageConfirm != "")
                    {
                        isok = true;
                    }
                    _SendMsg(_focused_button.MessageConfirm);
                }
                else
                {
                    _SendMsg(GlobalAMessage);
                    if(GlobalAMessage != "")
                    {
                        isok = true;
                    }
                }
                
                if(isok && fgInterface.Get.PlaySound != null)
                {
                    fgInterface.Get.PlaySound("ui_valid");
                }
            }
            else
            {
                // B, X and Y are checked in that order, at most one of them sends, and each acts
                // only with a non-empty message.
                if (fgInterface.BIsPressed() && GlobalBMessage != "")
                {
                    if (fgInterface.Get.PlaySound != null)
                        fgInterface.Get.PlaySound("ui_cancel");

                    _SendMsg(GlobalBMessage);
                    return;
                }

                if (fgInterface.XIsPressed() && GlobalXMessage != "")
                {
                    if (fgInterface.Get.PlaySound != null)
                        fgInterface.Get.PlaySound("ui_valid");

                    _SendMsg(GlobalXMessage);
                    return;
                }

                if (fgInterface.YIsPressed() && GlobalYMessage != "")
                {
                    if (fgInterface.Get.PlaySound != null)
                        fgInterface.Get.PlaySound("ui_valid");

                    _SendMsg(GlobalYMessage);
                }
            }
        }

        /// <summary>
        /// Paints the background, then PreDrawCallback, then the visible items in list order, then
        /// DrawCallback, so the two callbacks draw under and over the items.
        /// </summary>
        public void Draw(SpriteBatch sb, Vector2 pos, byte alpha)
        {
            if (_bg_texture != null)
            {
                Rectangle safe = fgGame.TitleSafeArea;
                // Centers the texture on the title safe area, then offsets it by pos, which shifts
                // the items the same way.
                Vector2 bg_pos = new Vector2(safe.Center.X - _bg_texture.Width / 2.0f,
                                             fgGame.TitleSafeArea.Center.Y - _bg_texture.Height / 2.0f) + pos;
                // alpha maps 0–255 onto a colour multiplier: 128 gives about 0.502.
                sb.Draw(_bg_texture,
                                 bg_pos,
                                 Color.White * (alpha / 255.0f)
                );
            }

            if (PreDrawCallback != null)
                PreDrawCallback(this, sb, pos, alpha);

            for (int cpt = 0; cpt < Items.Count; cpt++)
            {
                fgMenuText item = Items[cpt];

                if(item.Visible)
                {
                    item.Draw(this, sb, pos, alpha, 0.0f);
                }
            }

            if(DrawCallback != null)
                DrawCallback(this, sb, pos, alpha);
        }

        /// <summary>
        /// Only the first item with that Id changes; an unknown Id does nothing.
        /// </summary>
        public void ShowItem(string item_name, bool visible)
        {
            for(int a = 0; a < Items.Count; a ++)
            {
                if(Items[a].Id == item_name)
                {
                    Items[a].Visible = visible;
                    return;
                }
            }
        }
        
        public fgTextVariables FindVariable(string var_name)
        {
            for (int a = 0; a < Variables.Count; a++)
            {
                if(Variables[a].Name == var_name)
                {
                    return Variables[a];
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// Matches MessageConfirm, not Id, and returns the first such button or null.
        /// </summary>
        public fgMenuButton FindButtonByMessage(string message)
        {
            for (int a = 0; a < Items.Count; a ++)
            {
                fgMenuButton b = Items[a] as fgMenuButton;

                if (b != null && b.MessageConfirm == message)
                {
                    return b;
                }
            }

            return null;
        }

        public fgMenuText FindItemById(string id)
        {
            for (int a = 0; a < Items.Count; a++)
            {
                if(Items[a].Id == id)
                {
                    return Items[a];
                }
            }

            return null;
        }

        /// <summary>
        /// Drops the message when it is empty or no callback is set. When the callback returns
        /// false for a message starting with url:, the text after the prefix is looked up with
        /// GetString and the result passed to ShellExecute, so url:site looks up site.
        /// </summary>
        void _SendMsg(string message)
        {
            if (_msg_cbk != null && message != "")
            {
                fgLogger.Log(message + " sent from " + Name);
                
                if(! _msg_cbk(this, message) && message.StartsWith("url:"))
                {
                    fgGenerics.ShellExecute(fgGame.Get.GetString(message.Substring(4)));
                }
            }
        }
    }
}
