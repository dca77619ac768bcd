using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace velralix.Tests
{
    /// <summary>
    /// The one fgGame every test runs on. MonoGame draws only on the thread that made the game,
    /// so the game and its frames live on a thread of their own; fgInput is fed by the tests.
    /// </summary>
    public static class TestGame
    {
        private static readonly BlockingCollection<Action> _actions = new BlockingCollection<Action>();
        private static fgGame _game;

        static TestGame()
        {
            new Thread(() =>
            {
                foreach (Action action in _actions.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true }.Start();

            // Queued, not waited for: the thread cannot touch this class until its constructor ends.
            _Post(() =>
            {
                _game = new fgGame();
                _game.InactiveSleepTime = TimeSpan.Zero;
                _game.RunOneFrame();
                fgInput.Get.Enabled = false;
                fgInterface.Get.FontMedium = _game.Content.Load<SpriteFont>("font/DebugFont");
            }, null);
        }

        private static void _Post(Action action, Action<ExceptionDispatchInfo> done)
        {
            _actions.Add(() =>
            {
                ExceptionDispatchInfo error = null;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                done?.Invoke(error);
            });
        }

        //! Runs action on the game's thread and waits for it
        public static void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                _Post(action, e => { error = e; done.Set(); });
                done.Wait();
            }
            error?.Throw();
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        //! One frame of 1/60 s whose input is the given device states
        public static void Frame(KeyboardState keyboard = default, MouseState mouse = default, GamePadState pad = default)
        {
            Run(() =>
            {
                fgInput.Get.Update(keyboard, mouse, pad);
                _game.ResetElapsedTime();
                _game.RunOneFrame();
            });
        }

        public static void Frames(int count, MouseState mouse = default)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(default, mouse);
            }
        }

        //! A frame with the key down, then one with it up
        public static void Press(Keys key)
        {
            Frame(new KeyboardState(key));
            Frame();
        }

        public static void Press(Buttons button)
        {
            Frame(default, default, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, button));
            Frame();
        }

        //! What the game window sends for a key typed, as MonoGame raises it from SDL's events
        public static void Type(char character, Keys key = Keys.None)
        {
            Run(() => typeof(GameWindow).GetMethod("OnTextInput", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(fgGame.Get.Window, new object[] { new TextInputEventArgs(character, key) }));
        }

        public static MouseState MouseAt(Point p, bool b_left = false)
        {
            return new MouseState(p.X, p.Y, 0, b_left ? ButtonState.Pressed : ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        //! Bounds of what draw paints on a clear ScreenSize target (Empty when nothing), on the game's thread
        public static Rectangle PaintedBounds(Action draw)
        {
            GraphicsDevice gd = fgGame.Get.GraphicsDevice;
            int w = fgGame.ScreenSize.Width, h = fgGame.ScreenSize.Height;
            Color[] pixels = new Color[w * h];
            using (RenderTarget2D target = new RenderTarget2D(gd, w, h))
            {
                gd.SetRenderTarget(target);
                gd.Clear(Color.Transparent);
                draw();
                gd.SetRenderTarget(null);
                target.GetData(pixels);
            }

            int left = w, top = h, right = -1, bottom = -1;
            for (int i = 0; i < pixels.Length; i++)
            {
                if (pixels[i].A != 0)
                {
                    left = Math.Min(left, i % w);
                    right = Math.Max(right, i % w);
                    top = Math.Min(top, i / w);
                    bottom = Math.Max(bottom, i / w);
                }
            }
            return right < 0 ? Rectangle.Empty : new Rectangle(left, top, right - left + 1, bottom - top + 1);
        }
    }
}
