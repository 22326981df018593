using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Interfaces
{
    /// <summary>
    /// An entity that GraphicsHandle can make drawable, draw and drop once it stops existing.
    /// </summary>
    public interface IDrawableG
    {
        bool exists();
        string GetTypeOfEntity();
        void MakeDrawable(Model model, Texture2D texture);
        void Draw(GameTime gameTime, Matrix view, Matrix projection, TerrainGeneration.Terrain terrain);
    }
}
