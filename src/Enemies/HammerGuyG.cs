/*
 * Graphics for the hammer infantry type. Apart from the base setup, it only reorients the model.
 */
using Microsoft.Xna.Framework.Graphics;
using AotPC.Enemies;
using AotPC.Interfaces;
using AotPC.ContentLibraries;
using Microsoft.Xna.Framework;

namespace AotPC.Enemies
{
    public class HammerGuyG : InfantryG
    {
        /// <summary>
        /// The HammerGuyG contructor.
        /// </summary>
        /// <param name="model">Our model.</param>
        /// <param name="texture">Our texture.</param>
        public HammerGuyG (Model model, Texture2D texture, float scale)
            : base(model, texture, scale)
        {
            // Rotates the root bone -90 degrees about X, then 90 about Y. This changes the Model
            // object passed in, not a copy.
            model.Root.Transform = Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
        }

    }
}
