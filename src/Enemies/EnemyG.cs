/*
 * Holds a model, its texture and a uniform scale for an enemy, and draws that model at a given
 * position and Y rotation using the view and projection passed in by the caller. Before each mesh
 * is drawn, every one of its effects is switched to the TexturedNoShading technique and given the
 * same view, projection and texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Enemies
{
    public abstract class EnemyG
    {
        private Model model;
        private Texture2D texture;

        public void SetModel(Model model)
        {
            this.model = model;
        }

        public void SetTexture(Texture2D texture)
        {
            this.texture = texture;
        } 

        public virtual void setScale(float scale)
        {
            this.scale = scale;
        }

        
        

        private float scale = 1f;


        
        public EnemyG(Model model, Texture2D texture, float scale)
        {
            this.model = model;
            this.texture = texture;
            // Goes through the virtual setter, so an override in a subclass runs here before the
            // subclass constructor body has run.
            setScale(scale);
        }

        public virtual void Draw(GameTime gameTime, Vector3 position, float rotation, Matrix view, Matrix projection)
        {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // Scale is applied last, so it also scales the translation: position (10, 0,
                    // 0) with scale 2 places the mesh at (20, 0, 0).
                    Matrix world = (transforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(rotation) * Matrix.CreateTranslation(position) * Matrix.CreateScale(scale,scale,scale));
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
