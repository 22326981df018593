/*
 * Abstract base for building graphics; passes model, texture and scale straight to EntityG.
 */
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Buildings
{
    public abstract class BuildingG : Graphics.EntityG
    {
        public BuildingG(Model model, Texture2D texture, float scale)
            : base(model, texture, scale)
        {
        }
    }
}
