/*
 * Keep graphics that reorient the given model and otherwise rely on TowerG.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AotPC.Buildings
{
    public class KeepG : TowerG
    {
        public KeepG(Model model, Texture2D texture, float scale) : base(model, texture, scale)
        {
            // Rotates -90 degrees about X, then 90 about Y, on the passed Model object itself.
            model.Root.Transform = Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
        }
    }
}
