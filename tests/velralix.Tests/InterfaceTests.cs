/*
 * Exercises the fgInterface input helpers, text and cursor drawing, the fgDebug overlay and the
 * fgCameraMouse view. Each test feeds input one frame at a time through TestGame.Frame, then reads
 * results or painted pixel bounds inside TestGame.Run. The tests share static state such as
 * fgInterface.MouseControl and the running game, so each one restores what it changes before
 * returning: MouseControl back to true, the dialog closed, the camera component removed. Frame
 * order matters, because a "pressed" check is only true on the first frame a button is held.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace velralix.Tests
{
    public class InterfaceTests
    {
        [Fact]
        public void InputHelpersFollowMouseControl()
        {
            // With MouseControl on, Enter does not count as A, but a mouse state built with the
            // click flag does.
            fgInterface.MouseControl = true;
            TestGame.Frame(new KeyboardState(Keys.Enter));
            Assert.False(TestGame.Run(() => fgInterface.AIsPressed()));
            TestGame.Frame(default, TestGame.MouseAt(new Point(10, 10), true));
            Assert.True(TestGame.Run(() => fgInterface.AIsPressed()));

            fgInterface.MouseControl = false;
            // The empty frame clears the earlier Enter, so the next Enter frame is a fresh press;
            // a second Enter frame in a row is held, not pressed.
            TestGame.Frame();
            TestGame.Frame(new KeyboardState(Keys.Enter));
            Assert.True(TestGame.Run(() => fgInterface.AIsPressed()));
            TestGame.Frame(new KeyboardState(Keys.Enter));
            Assert.False(TestGame.Run(() => fgInterface.AIsPressed()));

            // A pad state holding only DPadUp. The first frame reports Up as both pressed and
            // down; the repeated frame reports it only as down.
            GamePadState up = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.DPadUp);
            TestGame.Frame(default, default, up);
            Assert.True(TestGame.Run(() => fgInterface.UpIsPressed() && fgInterface.UpIsDown()));
            TestGame.Frame(default, default, up);
            Assert.True(TestGame.Run(() => !fgInterface.UpIsPressed() && fgInterface.UpIsDown()));
            // Releases the pad before MouseControl is restored for the other tests.
            TestGame.Frame();
            fgInterface.MouseControl = true;
        }

        [Fact]
        public void DrawTextIsAnchoredAtItsBottomEdgeAndCursorOnTheMouse()
        {
            // PaintedBounds gives the rectangle of pixels the action drew. Centered "Hello" at
            // (400, 300) must sit around x 400, with its bottom between 280 and 300, so the given
            // y is the text's bottom edge, not its top.
            Rectangle center = TestGame.Run(() => TestGame.PaintedBounds(() =>
            {
                fgInterface.Get.SpriteBatch.Begin();
                fgInterface.Get.DrawText(fgInterface.Get.SpriteBatch, fgInterface.Get.FontMedium,
                    new Vector2(400, 300), "Hello", TextAlignment.Center, Color.White);
                fgInterface.Get.SpriteBatch.End();
            }));
            Assert.InRange(center.Bottom, 280, 300);
            Assert.InRange(center.Center.X, 397, 403);

            TestGame.Frame(default, TestGame.MouseAt(new Point(100, 120)));
            Rectangle cursor = TestGame.Run(() => TestGame.PaintedBounds(() => fgInterface.Get.DrawCursor()));
            // The 16 by 16 cursor is centred on the mouse: 100 − 8 = 92 and 120 − 8 = 112.
            Assert.Equal(new Rectangle(92, 112, 16, 16), cursor);
        }

        [Fact]
        public void DebugOverlayTogglesOnD1AndNamesTheItemUnderTheMouse()
        {
            fgMenuDialog dialog = null;
            Rectangle item_rect = Rectangle.Empty;
            // Builds a dialog with one text item and records its rectangle, so the mouse can be
            // placed on the item's centre.
            TestGame.Run(() =>
            {
                dialog = new fgMenuDialog("debug") { Transition = false };
                fgMenuText text = new fgMenuText("TXT_DEBUG", new Vector2(600, 500), TextAlignment.Left);
                dialog.Items.Add(text);
                dialog.Open((d, m) => true);
                item_rect = text.ComputeBoundingRectangle();
            });
            MouseState on_item = TestGame.MouseAt(item_rect.Center);

            // D1 turns the overlay on, and over the item it draws. Over an empty spot it draws
            // nothing. A second D1 turns it off even over the item.
            TestGame.Frame(new KeyboardState(Keys.D1), on_item);
            Assert.NotEqual(Rectangle.Empty, TestGame.Run(() => TestGame.PaintedBounds(() => fgDebug.Get.Draw(new GameTime()))));
            TestGame.Frame(default, TestGame.MouseAt(new Point(5, 700)));
            Assert.Equal(Rectangle.Empty, TestGame.Run(() => TestGame.PaintedBounds(() => fgDebug.Get.Draw(new GameTime()))));
            TestGame.Frame(new KeyboardState(Keys.D1), on_item);
            Assert.Equal(Rectangle.Empty, TestGame.Run(() => TestGame.PaintedBounds(() => fgDebug.Get.Draw(new GameTime()))));

            // The extra frame lets the closed dialog leave the game before the next test.
            TestGame.Run(() => dialog.Close());
            TestGame.Frame();
        }

        [Fact]
        public void CameraTurnsWithTheMouseOffsetAndSetsTheView()
        {
            fgCameraMouse camera = TestGame.Run(() => new fgCameraMouse(60));
            Point center = new Point(fgGame.ScreenSize.Width / 2, fgGame.ScreenSize.Height / 2);

            // The pointer is at the centre on two frames in a row, and the view must not change,
            // so a centred pointer means no turn.
            TestGame.Run(() => Mouse.SetPosition(center.X, center.Y));
            TestGame.Frame();
            Matrix still = fgDraw.Get.View;
            TestGame.Run(() => Mouse.SetPosition(center.X, center.Y));
            TestGame.Frame();
            Assert.Equal(still, fgDraw.Get.View);

            // Moves the pointer 100 px right of the centre for one frame.
            TestGame.Run(() => Mouse.SetPosition(center.X + 100, center.Y));
            TestGame.Frame();
            Vector3 before = Matrix.Invert(still).Forward, after = Matrix.Invert(fgDraw.Get.View).Forward;
            // A sideways offset turns the camera round the vertical axis only.
            Assert.NotEqual(before.X, after.X, 3);
            Assert.Equal(before.Y, after.Y, 3);

            // Without focus the pointer is not brought back, so its offset must not keep turning.
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fgGame.Get);
            // Reads the platform's IsActive through the non-public Platform field of Game, then
            // clears it to mimic a lost focus.
            PropertyInfo active = platform.GetType().GetProperty("IsActive");
            TestGame.Run(() => active.SetValue(platform, false));
            Matrix unfocused = fgDraw.Get.View;
            TestGame.Run(() => Mouse.SetPosition(center.X + 100, center.Y));
            // Two frames, so a turn on either frame would show in the view.
            TestGame.Frame();
            TestGame.Frame();
            TestGame.Run(() => active.SetValue(platform, true));
            Assert.Equal(unfocused, fgDraw.Get.View);

            // Removes the camera so it no longer drives the view in later tests.
            TestGame.Run(() => fgGame.Get.Components.Remove(camera));
        }
    }
}
