using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace velralix
{
    /// <summary>
    /// Base of a game: creates the framework's components (input, drawing, debug, interface,
    /// physics and the screen manager), so that a game deriving from it has them all once it
    /// calls Run().
    /// </summary>
    public class fgGame : Game
    {
        static private fgGame _this = null;

        private GraphicsDeviceManager _graphics;
        private SpriteBatch _sprite_batch;
        private ScreenManager _screen_manager;

        //! Size of the screen the game draws for; Resolution scales it to the back buffer
        public static Rectangle ScreenSize = new Rectangle(0, 0, 1280, 720);

        //! On a desktop the whole screen is title safe
        public static Rectangle TitleSafeArea
        {
            get { return ScreenSize; }
        }

        public static fgGame Get
        {
            get { return fgGame._this; }
        }

        public ScreenManager ScreenManager
        {
            get { return _screen_manager; }
        }

        public SpriteBatch SpriteBatch
        {
            get { return _sprite_batch; }
        }

        public fgGame()
        {
            _this = this;
            _graphics = new GraphicsDeviceManager(this);
            _graphics.PreferredBackBufferWidth = ScreenSize.Width;
            _graphics.PreferredBackBufferHeight = ScreenSize.Height;
            Content.RootDirectory = "Content";

            // Input is read first, then the physics and the screens that use it.
            new fgInput(0);
            new fgPhys(10);
            _screen_manager = new ScreenManager(20);
            new fgInterface(30);
            new fgDraw(40);
            new fgDebug(50);
        }

        protected override void LoadContent()
        {
            _sprite_batch = new SpriteBatch(GraphicsDevice);
            base.LoadContent();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
            fgInterface.Get.DrawCursor();
        }

        //! The asset, or null when it cannot be loaded
        public T TryLoadContent<T>(string name) where T : class
        {
            try
            {
                return Content.Load<T>(name);
            }
            catch (ContentLoadException)
            {
                return null;
            }
        }

        //! The game's text for a key, through the interface's TranslatedTextFromId when set
        public string GetString(string id)
        {
            TranslatedTextFromId translate = fgInterface.Get.TranslatedTextFromId;
            return translate != null ? translate(id) : id;
        }

        //! Name of the game's assembly
        public string GetNickName()
        {
            return GetType().Assembly.GetName().Name;
        }

        public string GetVersion()
        {
            return GetType().Assembly.GetName().Version.ToString();
        }
    }
}
