/*
 * A hammer-carrying infantry enemy drawn at half scale; one constructor wraps logic made
 * elsewhere, the other creates new logic at a position with a zero direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Enemies
{
    /// <summary>
    /// Infantry with a hammer that walks to the towers and hits them.
    /// </summary>
    public class HammerGuy : Infantry
    {
        private static string type = "HammerGuy";
        private static float scalefactor = 0.5f;

        public HammerGuy(HammerGuyL logic)
            : base(type, logic, scalefactor)
        {
        }

        public HammerGuy(Vector2 position)
            : base(type, new HammerGuyL(type, position, Vector2.Zero), scalefactor)
        {
        }

        public override void MakeDrawable(Model model, Texture2D texture)
        {
            // The graphics use the same 0.5 factor as the base.
            AddGraphics(new HammerGuyG(model, texture, scalefactor));
        }
    }
}
