/*
 * Drives fgMenuDialog and its items through the running game: opening and closing, generating
 * texts with variables, moving focus by keys, pointer and callback, pad messages, text input and
 * hover interactions. Each test records sounds from fgInterface.PlaySound and messages from the
 * dialog callback into lists, then asserts their exact order. _Open builds and opens dialogs and
 * remembers them, so Dispose can close them all, run a frame, and reset the static hooks and
 * MouseControl that tests change. Items are built inside TestGame.Run, and most checks follow
 * Frame, Press or Type calls that feed input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace velralix.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the lists start empty every time, and the
    /// constructor hooks PlaySound before each test.
    /// </summary>
    public class MenuDialogTests : IDisposable
    {
        /// <summary>
        /// Every dialog made by _Open, closed in Dispose.
        /// </summary>
        private List<fgMenuDialog> _opened = new List<fgMenuDialog>();
        private List<string> _sounds = new List<string>();
        private List<string> _messages = new List<string>();

        public MenuDialogTests()
        {
            TestGame.Run(() => fgInterface.Get.PlaySound = s => _sounds.Add(s));
        }

        /// <summary>
        /// The frame after closing lets the closed dialogs' screens leave. Clearing the hooks keeps
        /// lambdas that capture this instance's lists from running in the next test.
        /// </summary>
        public void Dispose()
        {
            TestGame.Run(() => _opened.ForEach(d => d.Close()));
            TestGame.Frame();
            fgInterface.Get.PlaySound = null;
            fgInterface.Get.TranslatedTextFromId = null;
            fgInterface.MouseControl = true;
        }

        //! A dialog of the items, loaded and opened on the game's thread; its messages go to _messages
        private fgMenuDialog _Open(params fgMenuText[] items)
        {
            fgMenuDialog dialog = TestGame.Run(() =>
            {
                fgMenuDialog d = new fgMenuDialog("test") { Transition = false };
                d.Items.AddRange(items);
                d.LoadContent();
                // Returning false for messages starting with "url:" leaves them unhandled, which
                // the pad test depends on.
                d.Open((dlg, message) =>
                {
                    _messages.Add(message);
                    return !message.StartsWith("url:");
                });
                return d;
            });
            _opened.Add(dialog);
            return dialog;
        }

        private static Point _CenterOf(fgMenuText item)
        {
            return TestGame.Run(() => item.ComputeBoundingRectangle().Center);
        }

        [Fact]
        public void OpenSortsFocusesGeneratesAndDrawsThenCloseExits()
        {
            // Keyboard mode, so focus is set on open without any pointer.
            fgInterface.MouseControl = false;
            fgMenuButton button = TestGame.Run(() => new fgMenuButton("BTN_OK", new Vector2(300, 400), TextAlignment.Center));
            fgTextInput first = TestGame.Run(() => new fgTextInput("IN_1", new Vector2(300, 200)));
            fgTextInput second = TestGame.Run(() => new fgTextInput("IN_2", new Vector2(300, 300)));
            fgMenuText title = TestGame.Run(() => new fgMenuText("TXT_TITLE", new Vector2(300, 100), TextAlignment.Center));
            fgMenuX360Button glyph = TestGame.Run(() => new fgMenuX360Button("A", new Vector2(700, 400)));
            fgMenuImage image = TestGame.Run(() => new fgMenuImage("img/cursor", new Vector2(10, 650)));
            // Items are passed out of order on purpose.
            fgMenuDialog dialog = _Open(button, second, title, first, image, glyph);
            int draws = 0;
            dialog.DrawCallback = (d, sb, pos, alpha) => draws++;

            TestGame.Frames(2);
            // After opening, the order is image, title, the two inputs from top to bottom, button,
            // then glyph, whatever order they were added in.
            Assert.Equal(new fgMenuText[] { image, title, first, second, button, glyph }, dialog.Items);
            // The topmost input gets text focus, and the only button becomes the focused button.
            Assert.True(first.HasFocus() && !second.HasFocus());
            Assert.Same(button, dialog.FocusedButton);
            Assert.Equal("TXT_TITLE", title.GeneratedText);
            // The glyph item's text is the button-font character for A, the same one checked in
            // the glyph map test.
            Assert.Equal("'", glyph.GeneratedText);
            // The image rectangle starts at its position and is 16 by 16.
            Assert.Equal(new Rectangle(10, 650, 16, 16), TestGame.Run(() => image.ComputeBoundingRectangle()));
            // DrawCallback runs once per frame: two frames give two calls.
            Assert.Equal(2, draws);
            Assert.Contains(fgGame.Get.ScreenManager.GetScreens(), s => (s as fgDialogScreen)?.MenuDialog == dialog);

            // Close drops the input focus at once, but the screen leaves only after frames run;
            // the count staying at 2 shows the closed dialog is not drawn.
            TestGame.Run(() => dialog.Close());
            Assert.False(dialog.IsOpen || first.HasFocus());
            TestGame.Frames(2);
            Assert.DoesNotContain(fgGame.Get.ScreenManager.GetScreens(), s => (s as fgDialogScreen)?.MenuDialog == dialog);
            Assert.Equal(2, draws);
        }

        [Fact]
        public void VariablesTextsLookupsAndCopy()
        {
            // TXT_HELLO maps to a template with two variables; any other id maps to itself.
            fgInterface.Get.TranslatedTextFromId = id => id == "TXT_HELLO" ? "Hello {name}, rank {rank}" : id;
            fgMenuText hello = null;
            fgMenuButton go = null;
            fgMenuDialog dialog = TestGame.Run(() =>
            {
                fgMenuDialog d = new fgMenuDialog("texts");
                hello = new fgMenuText("TXT_HELLO", new Vector2(100, 100), TextAlignment.Left);
                go = new fgMenuButton("BTN_GO", new Vector2(100, 200), TextAlignment.Left) { MessageConfirm = "go" };
                d.Items.Add(hello);
                d.Items.Add(go);
                return d;
            });

            // Only one variable is set, so the unset rank is rendered as ERR. The generated text
            // then stays fixed, even after the variable changes, until texts are generated again.
            dialog.SetVariable("name", "Ann");
            dialog.GenerateTexts();
            Assert.Equal("Hello Ann, rank ERR", hello.GeneratedText);
            dialog.SetVariable("name", "Bob");
            Assert.Equal("Hello Ann, rank ERR", hello.GeneratedText);
            // With DisableERR set, the unset variable keeps its braces, and GenerateSingleText
            // regenerates the item with that id.
            dialog.DisableERR = true;
            dialog.GenerateSingleText("TXT_HELLO");
            Assert.Equal("Hello Bob, rank {rank}", hello.GeneratedText);
            Assert.Equal("Bob", dialog.FindVariable("name").Value);
            Assert.Null(dialog.FindVariable("rank"));

            // Lookups by id and by confirm message return null when nothing matches; ShowItem with
            // false hides the item.
            Assert.Same(go, dialog.FindItemById("BTN_GO"));
            Assert.Null(dialog.FindItemById("BTN_NONE"));
            Assert.Same(go, dialog.FindButtonByMessage("go"));
            dialog.SetFocusedButton("go");
            Assert.Same(go, dialog.FocusedButton);
            dialog.ShowItem("TXT_HELLO", false);
            Assert.False(hello.Visible);

            // The copy has new text items carrying the generated text, but the same button
            // instance. Variables and the focused button are not carried over.
            fgMenuDialog copy = TestGame.Run(() => new fgMenuDialog(dialog));
            Assert.NotSame(hello, copy.Items[0]);
            Assert.Equal(hello.GeneratedText, copy.Items[0].GeneratedText);
            Assert.Same(go, copy.Items[1]);
            Assert.Null(copy.FindVariable("name"));
            Assert.Null(copy.FocusedButton);
        }

        [Fact]
        public void KeysMoveFocusByAngleWrapInAColumnAndSkipDisabledButtons()
        {
            fgInterface.MouseControl = false;
            // A column at x 300 whose middle button is disabled.
            fgMenuButton one = TestGame.Run(() => new fgMenuButton("BTN_1", new Vector2(300, 100), TextAlignment.Center));
            fgMenuButton two = TestGame.Run(() => new fgMenuButton("BTN_2", new Vector2(300, 200), TextAlignment.Center) { Enabled = false });
            fgMenuButton three = TestGame.Run(() => new fgMenuButton("BTN_3", new Vector2(300, 300), TextAlignment.Center));
            fgMenuDialog column = _Open(one, two, three);

            Assert.Same(one, column.FocusedButton);
            // Down skips the disabled button and lands on three. The old focus is kept as
            // LastFocusedButton, and one move sound plays.
            TestGame.Press(Keys.Down);
            Assert.Same(three, column.FocusedButton);
            Assert.Same(one, column.LastFocusedButton);
            Assert.Equal(new[] { "ui_move" }, _sounds);
            // Down from the bottom wraps to the top; Up wraps the other way.
            TestGame.Press(Keys.Down);
            Assert.Same(one, column.FocusedButton);
            TestGame.Press(Keys.Up);
            Assert.Same(three, column.FocusedButton);
            TestGame.Press(Keys.Up);
            Assert.Same(one, column.FocusedButton);
            TestGame.Press(Keys.Down);
            // Left finds no button on that side, so focus stays on three and no sound plays. The
            // five sounds so far come from the five vertical moves.
            TestGame.Press(Keys.Left);
            Assert.Same(three, column.FocusedButton);

            // A focused button that gets disabled hands the focus on, silently.
            three.Enabled = false;
            // One frame hands focus from the newly disabled button to one without adding a sound,
            // so the count stays at 5.
            TestGame.Frame();
            Assert.Same(one, column.FocusedButton);
            Assert.Equal(5, _sounds.Count);
            TestGame.Run(() => column.Close());

            fgMenuButton left = TestGame.Run(() => new fgMenuButton("BTN_L", new Vector2(300, 500), TextAlignment.Center));
            fgMenuButton right = TestGame.Run(() => new fgMenuButton("BTN_R", new Vector2(600, 500), TextAlignment.Center));
            // Right is added first, yet left gets the first focus.
            fgMenuDialog row = _Open(right, left);
            Assert.Same(left, row.FocusedButton);
            TestGame.Press(Keys.Right);
            Assert.Same(right, row.FocusedButton);
            // Down does not wrap to the other button of a row.
            TestGame.Press(Keys.Down);
            Assert.Same(right, row.FocusedButton);
        }

        [Fact]
        public void PointerFocusesTheButtonUnderItAndAClickFocusesAnInput()
        {
            fgMenuButton a = TestGame.Run(() => new fgMenuButton("BTN_A", new Vector2(300, 200), TextAlignment.Center));
            fgMenuButton b = TestGame.Run(() => new fgMenuButton("BTN_B", new Vector2(300, 300), TextAlignment.Center));
            fgTextInput first = TestGame.Run(() => new fgTextInput("IN_1", new Vector2(300, 400)));
            fgTextInput second = TestGame.Run(() => new fgTextInput("IN_2", new Vector2(300, 500)));
            // Pointer mode is back on after the previous Dispose, so opening focuses no button.
            fgMenuDialog dialog = _Open(a, b, first, second);
            Assert.Null(dialog.FocusedButton);

            // Hovering a button focuses it with a move sound; moving the pointer off clears the
            // focus.
            TestGame.Frame(default, TestGame.MouseAt(_CenterOf(a)));
            Assert.Same(a, dialog.FocusedButton);
            Assert.Equal(new[] { "ui_move" }, _sounds);
            TestGame.Frame(default, TestGame.MouseAt(new Point(1000, 50)));
            Assert.Null(dialog.FocusedButton);

            // FocusCallback can replace the button found under the pointer; here a is swapped for
            // b.
            dialog.FocusCallback = (d, found) => found == a ? b : found;
            TestGame.Frame(default, TestGame.MouseAt(_CenterOf(a)));
            Assert.Same(b, dialog.FocusedButton);

            // A click near the second input gives it text focus and takes focus from the first.
            TestGame.Frame(default, TestGame.MouseAt(new Point(400, 490), true));
            Assert.True(second.HasFocus() && !first.HasFocus());
        }

        [Fact]
        public void PadButtonsSendTheirMessagesAndAnUnhandledUrlOpensItsString()
        {
            fgInterface.MouseControl = false;
            List<string> asked = new List<string>();
            // Records every id passed to the translator and returns an empty text.
            fgInterface.Get.TranslatedTextFromId = id => { asked.Add(id); return ""; };
            fgMenuButton go = TestGame.Run(() => new fgMenuButton("BTN_GO", new Vector2(300, 100), TextAlignment.Center) { MessageConfirm = "go" });
            fgMenuButton url = TestGame.Run(() => new fgMenuButton("BTN_URL", new Vector2(300, 200), TextAlignment.Center) { MessageConfirm = "url:SITE" });
            fgMenuDialog dialog = _Open(go, url);
            dialog.GlobalAMessage = "a";
            dialog.GlobalBMessage = "b";
            dialog.GlobalXMessage = "x";
            dialog.GlobalYMessage = "y";

            // With go focused, A sends the button's message instead of the global A. B, X and Y
            // send the globals. Down then focuses the url button, and A sends its unhandled
            // message. SetFocusedButton with an unknown message leaves no button focused, so A
            // falls back to the global "a".
            TestGame.Press(Buttons.A);
            TestGame.Press(Buttons.B);
            TestGame.Press(Buttons.X);
            TestGame.Press(Buttons.Y);
            TestGame.Press(Keys.Down);
            TestGame.Press(Buttons.A);
            dialog.SetFocusedButton("none");
            TestGame.Press(Buttons.A);
            // Only the top dialog takes input.
            _Open().GlobalAMessage = "top";
            TestGame.Press(Buttons.A);

            Assert.Equal(new[] { "go", "b", "x", "y", "url:SITE", "a", "top" }, _messages);
            // B plays the cancel sound, Down plays the move sound, and every other press plays the
            // valid sound.
            Assert.Equal(new[] { "ui_valid", "ui_cancel", "ui_valid", "ui_valid", "ui_move", "ui_valid", "ui_valid", "ui_valid" }, _sounds);
            // The text after the "url:" prefix is passed to TranslatedTextFromId.
            Assert.Contains("SITE", asked);
        }

        [Fact]
        public void TypingGoesToTheFocusedInputWithBackspacePlaceholderTabAndABlinkingCursor()
        {
            fgTextInput first = TestGame.Run(() => new fgTextInput("IN_1", new Vector2(300, 300)));
            fgTextInput second = TestGame.Run(() => new fgTextInput("IN_2", new Vector2(300, 400)));
            fgMenuDialog dialog = _Open(first, second);

            // Backspace removes the b. The CJK character is not appended, yet LastKeyHandled still
            // records it.
            TestGame.Type('a');
            TestGame.Type('b');
            TestGame.Type('\b', Keys.Back);
            TestGame.Type('\u4e2d');
            Assert.Equal("a", first.GetStringBuilder().ToString());
            Assert.Equal('\u4e2d', first.LastKeyHandled);
            // With the flag true, the text acts as a placeholder: the first typed character
            // replaces it instead of being appended.
            TestGame.Run(() => first.SetText("Your name", true));
            TestGame.Type('x');
            TestGame.Frame();
            Assert.Equal("x", first.GeneratedText);

            // Over one half-second period the cursor right of the text is drawn, then not.
            HashSet<bool> cursor_seen = new HashSet<bool>();
            // Each frame counts the cursor as drawn when painted pixels reach more than 2 px past
            // the item's rectangle, and both states must be seen.
            for (int i = 0; i < 30; i++)
            {
                TestGame.Frame();
                cursor_seen.Add(TestGame.Run(() => TestGame.PaintedBounds(() =>
                {
                    fgInterface.Get.SpriteBatch.Begin();
                    first.Draw(dialog, fgInterface.Get.SpriteBatch, Vector2.Zero, 255, 0.0f);
                    fgInterface.Get.SpriteBatch.End();
                }).Right > first.ComputeBoundingRectangle().Right + 2));
            }
            Assert.Equal(2, cursor_seen.Count);

            // Tab moves text focus to the next input, so the later z goes there and the first
            // input's text stays unchanged.
            TestGame.Type('\t', Keys.Tab);
            TestGame.Frame();
            TestGame.Type('z');
            Assert.True(second.HasFocus() && !first.HasFocus());
            Assert.Equal("x", first.GetStringBuilder().ToString());
            Assert.Equal("z", second.GetStringBuilder().ToString());
        }

        [Fact]
        public void PadButtonsMapToGlyphsOfTheButtonFont()
        {
            // ButtonToText maps each pad button to one character of the button font.
            Assert.Equal("'", fgMenuX360Button.ButtonToText(Buttons.A));
            Assert.Equal("*", fgMenuX360Button.ButtonToText(Buttons.RightShoulder));
            Assert.Equal("!", fgMenuX360Button.ButtonToText(Buttons.DPadLeft));
            Assert.Equal(",", fgMenuX360Button.ButtonToText(Buttons.LeftTrigger));
            Assert.Equal("$", fgMenuX360Button.ButtonToText(Buttons.BigButton));

            fgMenuX360Button b = TestGame.Run(() => new fgMenuX360Button("B", new Vector2(640, 300)));
            // With no variables the item's text is B's glyph, and the item draws with FontButtons.
            b.GenerateText(new List<fgTextVariables>(), false);
            Assert.Equal(")", b.GeneratedText);
            Assert.Same(fgInterface.Get.FontButtons, b.GetFont());

            // DrawButton centres the glyph on the given x, within 4 px of 640.
            Rectangle drawn = TestGame.Run(() => TestGame.PaintedBounds(() => fgInterface.Get.DrawButton(new Vector2(640, 300), Buttons.B)));
            Assert.InRange(drawn.Center.X, 636, 644);
        }

        [Fact]
        public void HoverMovesFadesAndRecolorsTheItemAndAClickSendsItsMessage()
        {
            fgMenuText item = TestGame.Run(() =>
            {
                fgMenuText t = new fgMenuText("TXT_HOVER_ME", new Vector2(640, 300), TextAlignment.Center);
                // A hover interaction with horizontal movement, red colour and the message
                // "hovered".
                t.Interaction = new fgMenuInteraction(t, fgMenuInteraction.EAnimType.Horizontal, 5, true, Color.Red, "hovered");
                return t;
            });
            _Open(item);
            MouseState on_item = TestGame.MouseAt(_CenterOf(item));

            // Hovering turns the item red and moves it off x 640 but within 5 px of it, and sends
            // no message.
            TestGame.Frame(default, on_item);
            Assert.Equal(Color.Red, item.Color);
            Assert.NotEqual(640, item.Pos.X);
            Assert.InRange(item.Pos.X, 635, 645);
            Assert.Empty(_messages);

            // A click on the item sends its interaction message.
            TestGame.Frame(default, TestGame.MouseAt(on_item.Position, true));
            Assert.Equal(new[] { "hovered" }, _messages);
            // Moving the pointer away returns the item to white.
            TestGame.Frame(default, TestGame.MouseAt(new Point(10, 10)));
            Assert.Equal(Color.White, item.Color);
        }
    }
}
