using System;
using System.Linq;
using AotPC.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Interfaces;
using AotPC.ContentLibraries;

namespace AotPC.Graphics.Props
{
    public class Billboard
    {

        string type = "billboard"; // The type of Billboard
        Model model; // The model that will be drawn to the screen
        Texture2D texture; // The texture that will be bound to the mesh.
        float scale = 1.0f; // The scale of the model.
        public string GetTypeOfEntity() { return type; }


        /// <summary>
        /// This constructor creates a billboard from a model and a texture.
        /// </summary>
        /// <param name="model">The model that will be drawn to the screen</param>
        /// <param name="texture">The texture that will be bound to the mesh</param>
        public Billboard(Model model, Texture2D texture)
        {
            this.model = model;
            this.texture = texture;
        }

        /// <summary>
        /// Draw divides the position by this value, so it must not be zero.
        /// </summary>
        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                this.scale = value;
            }
        }

        /// <summary>
        /// This is the method will actually draw to the screen.
        /// We go through each mesh in the model, and draw each mesh relative to its parent bone.
        /// For each effect of the mesh we set the billboard technique and its fade, view, projection, texture and world values.
        /// </summary>
        /// <param name="view">Our view matrix</param>
        /// <param name="projection">Our projection matrix</param>
        /// <param name="position">The position that we are to draw the billboard</param>
        /// <param name="rotation">The amount we should rotate the model</param>
        /// <param name="fade">The fade value passed to the effect</param>
        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 position, float rotation, float fade)
        {
            // Absolute bone transforms place each mesh relative to its parent bone.
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);

            // Draw the model. A model can have multiple meshes, so loop
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // The translation is divided by scale and then scaled back, so the billboard
                    // lands exactly at position while the mesh itself is scaled. Position (10, 0,
                    // 4) with scale 2 translates by (5, 0, 2), and scaling turns that back into
                    // (10, 0, 4).
                    Matrix world = transforms[mesh.ParentBone.Index] * Matrix.CreateRotationZ(rotation) * Matrix.CreateTranslation(position / scale) * Matrix.CreateScale(scale);
                    // The effect must provide the "Billboard" technique and the xFade, xView,
                    // xProjection, xTexture and xWorld parameters. A missing parameter lookup
                    // gives null.
                    effect.CurrentTechnique = effect.Techniques["Billboard"];
                    effect.Parameters["xFade"].SetValue(fade);
                    effect.Parameters["xView"].SetValue(view);
                    effect.Parameters["xProjection"].SetValue(projection);
                    effect.Parameters["xTexture"].SetValue(texture);
                    effect.Parameters["xWorld"].SetValue(world);                    
                }
                // The mesh is drawn only after every one of its effects has been set.
                mesh.Draw();
            }
        }

    }
}
