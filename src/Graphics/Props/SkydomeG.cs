/*
 * Draws a sky model with the "Sky" technique of a custom effect. The constructor rotates the
 * model's root bone once, which changes the Model object itself. Each Draw builds a world matrix
 * for each mesh from the bone transforms, the entity's rotation and scale, and a position
 * flattened to Y = 0.
 */
#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AotPC.Graphics.Props
{
    public class SkydomeG : EntityG
    {
        Effect shader;

        public SkydomeG(Model model, Texture2D texture, float scale, Effect shader)
            : base(model, texture, scale)
        {
            this.shader = shader;
            model.Root.Transform = Matrix.CreateRotationX(MathHelper.ToRadians(-90)) *
                                Matrix.CreateRotationY(MathHelper.ToRadians(90));
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 position)
        {
            // The position parameter is a copy, so zeroing Y keeps the dome at ground height
            // without changing the caller's vector.
            position.Y = 0;

            Matrix[] bonematrices = new Matrix[Model.Bones.Count];
            Model.CopyAbsoluteBoneTransformsTo(bonematrices);
            foreach (ModelMesh mesh in Model.Meshes)
            {
                // Translating by position divided by Scale before scaling lets the scale multiply
                // it back. For example, position (100,0,50) with scale 10 translates by (10,0,5),
                // and scaling then places the dome at (100,0,50).
                Matrix world = bonematrices[mesh.ParentBone.Index] *
                                   Matrix.CreateRotationY(Rotation) *
                                   Matrix.CreateTranslation(position/Scale) *
                                   Matrix.CreateScale(Scale, Scale, Scale);

                shader.CurrentTechnique = shader.Techniques["Sky"];
                shader.Parameters["xView"].SetValue(view);
                shader.Parameters["xProjection"].SetValue(projection);
                shader.Parameters["xWorld"].SetValue(world);

                mesh.Draw();
            }
        }
    }
}
