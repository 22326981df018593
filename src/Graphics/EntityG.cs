/*
 * Draws a textured model with the TexturedNoShading technique, placing each mesh by its bone
 * transform, the Rotation about Y, the scale and the given world position; only subclasses can set
 * Rotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Graphics
{
    /// <summary>
    /// Base of model graphics drawn with the custom shader, turned about Y by Rotation.
    /// </summary>
    public abstract class EntityG
    {
        private Model model;
        private Texture2D texture;
        private float scale;

        public Model Model { get { return model; } }
        public Texture2D Texture { get { return texture; } }
        public float Rotation { get; protected set; }
        public float Scale { get { return scale; } }

        public EntityG(Model model, Texture2D texture, float scale)
        {
            this.model = model;
            this.texture = texture;
            this.scale = scale;
        }

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 position)
        {
            // The bone transforms are copied anew on every draw.
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            // With scale 0.5 at (10, 2, 4), the translation is (20, 4, 8), which the final scaling
            // halves back to (10, 2, 4), while the mesh itself ends up half size.
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The translation is divided by the scale, so the model ends up at position.
                Matrix world = transforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(Rotation) *
                    Matrix.CreateTranslation(position / scale) * Matrix.CreateScale(scale);
                foreach (Effect effect in mesh.Effects)
                {
                    // Each effect of the mesh gets the shared view, projection and texture plus
                    // this mesh's world matrix before the mesh is drawn, so the effect must offer
                    // this technique and these four parameters.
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
