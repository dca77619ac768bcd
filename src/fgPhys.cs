using Microsoft.Xna.Framework;
using Box2D.XNA;

namespace velralix
{
    /// <summary>
    /// The physics world: made with gravity and the contact listener that calls the bodies'
    /// callbacks, and stepped each frame.
    /// </summary>
    public class fgPhys : fgLib
    {
        static private fgPhys _this = null;
        private World _world;

        //! Values every new fixture and body of fgPhysDyna takes
        public static float Friction = 0.2f;
        public static float Restitution = 0.0f;
        public static float LinearDamping = 0.0f;
        public static float AngularDamping = 0.0f;

        public static fgPhys Get
        {
            get { return fgPhys._this; }
        }

        public World World
        {
            get { return _world; }
        }

        public fgPhys(int update_order)
            : base(update_order)
        {
            _this = this;
            // Physics units are 25 game units, y down.
            _world = new World(new Vector2(0.0f, 9.81f));
            _world.ContactListener = new fgPhysContactListener();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            _world.Step((float)gameTime.ElapsedGameTime.TotalSeconds, 8, 3);
        }
    }
}
