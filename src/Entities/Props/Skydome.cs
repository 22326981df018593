using AotPC.Graphics.Props;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Entities.Props
{
    /// <summary>
    /// The Skydome representing the sky background of the game
    /// </summary>
    public class Skydome
    {

        private SkydomeG skydomeGraphics;
        /// <summary>
        /// The dome radius is passed on to the graphics as its scale.
        /// </summary>
        private float scalefactor = GameConstants.SkydomeRadius;

         /// <summary>
        /// Constructor for the skydome class
        /// </summary>
        public Skydome()
        {
            //noop
        }

        /// <summary>
        /// Initializes the graphics relevant to the Skydome <see cref="SkydomeG"/>
        /// </summary>
        /// <param name="model">The model of the skydome</param>
        /// <param name="texture">The texture of the skydome</param>
        /// <param name="shader">The shader used to draw the skydome</param>
        public void MakeDrawable(Model model, Texture2D texture, Effect shader)
        {
            skydomeGraphics = new SkydomeG(model, texture, scalefactor, shader);
        }

        /// <summary>
        /// Calls the graphical draw routine
        /// </summary>
        /// <param name="gameTime">The game time elapsed since last loop</param>
        /// <param name="view">View matrix of the player camera</param>
        /// <param name="projection">Projection Matrix of the player camera</param>
        /// <param name="position">The origin point in World coordinates for the mesh in the shader</param>
        public void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 position)
        {
            // MakeDrawable must run first; until then skydomeGraphics is null.
            skydomeGraphics.Draw(gameTime, view, projection, position);
        }
    }
}
