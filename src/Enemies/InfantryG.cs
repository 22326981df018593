#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AotPC.Enemies
{
    /// <summary>
    /// An abstract class that specifies how to draw an infantry soldier.
    /// </summary>
    public abstract class InfantryG : EnemyG
    {
        /// <summary>
        /// Passes the scale through unchanged; each soldier type picks its own size.
        /// </summary>
        public InfantryG(Model model, Texture2D texture, float scale)
            : base(model, texture, scale)
        {}
    }
}
