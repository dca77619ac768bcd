using Microsoft.Xna.Framework;

namespace velralix
{
    /// <summary>
    /// Base of the framework's components: a drawable component of the running fgGame, which adds
    /// itself to the game's components with update_order as its update order.
    /// </summary>
    public class fgLib : DrawableGameComponent
    {
        public fgLib(int update_order)
            : base(fgGame.Get)
        {
            UpdateOrder = update_order;
            DrawOrder = update_order;
            Game.Components.Add(this);
        }
    }
}
