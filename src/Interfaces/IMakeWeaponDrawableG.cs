using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Interfaces
{
    /// <summary>
    /// An entity whose weapon gets its own model and texture.
    /// </summary>
    public interface IMakeWeaponDrawableG
    {
        void MakeWeaponDrawable(Model model, Texture2D texture);
    }
}
