using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Props
{
    /// <summary>
    /// Draws a projectile whose model points along +X, turned to its flight direction.
    /// </summary>
    public class ProjectileG
    {
        private Model model;
        private Texture2D texture;
        private float scale = 1f;

        /// <summary>
        /// Turn about Y from +X, in radians.
        /// </summary>
        public float Rotation { get; set; }

        /// <summary>
        /// Negative when climbing (see Projectile.SetRotation).
        /// </summary>
        public float Pitch { get; set; }

        public ProjectileG(Model model, Texture2D texture)
        {
            this.model = model;
            this.texture = texture;
        }

        public void setScale(float scale)
        {
            this.scale = scale;
        }

        public void Draw(GameTime gameTime, Vector3 position, Matrix view, Matrix projection)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                // Scaled and tilted about the model origin, then moved to position.
                Matrix world = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) *
                    Matrix.CreateRotationZ(-Pitch) * Matrix.CreateRotationY(Rotation) * Matrix.CreateTranslation(position);
                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques["TexturedNoShading"];
                    effect.Parameters["xView"].SetValue(view);
                    effect.Parameters["xProjection"].SetValue(projection);
                    effect.Parameters["xTexture"].SetValue(texture);
                    effect.Parameters["xWorld"].SetValue(world);
                }
                mesh.Draw();
            }
        }
    }
}
