#region using-statements
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AotPC.Props
{
    /// <summary>
    /// A class that adds graphics for the player arrow.
    /// </summary>
    public class ArrowG : ProjectileG
    {
        public ArrowG(Model model, Texture2D texture)
            : base(model, texture)
        {
            // The arrow model is drawn at twice its authored size; the base constructor runs
            // first, so this overrides whatever scale it set.
            setScale(2.0f);
        }
    }
}
