using Microsoft.Xna.Framework;

namespace velralix
{
    /// <summary>
    /// Base of the framework's components: a drawable component of the running fgGame, which adds
    /// itself to the game's components with uo as its update order.
    /// </summary>
    public class fgLib : DrawableGameComponent
    {
        public fgLib(int uo)
            : base(fgGame.Get)
        {
            UpdateOrder = uo;
            DrawOrder = uo;
            Game.Components.Add(this);
        }
    }
}
