/*
 * Animates and draws an explosion as a textured fireball model plus fifteen smoke billboards
 * around a world position. The constructor gives each cloud a random heading on the ground plane.
 * AddBillboard must supply the smoke billboard before Update or Draw, since both use it. Update
 * takes the explosion's local time and sets the scale, fade values and cloud offsets that Draw
 * reads, so Update should run before each Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AotPC.Graphics.Props
{
    /// <summary>
    /// This class represents a firing explosion
    /// </summary>
    public class ExplosionG
    {
        private Random random = new Random();
        private float scale = 1f;

        //Billboards
        private Billboard smokeCloud;

        private Vector3[] cloudPositions;
        private float[] cloudDirections;
        private float[] cloudRotations;

        //Fireball
        private Model fireBall;
        private Texture2D texture;

        //Animation
        private float fireFade;
        private float smokeFade;
        private float expandedScale;
        private float rotation;

        /// <summary>
        /// Initializes a new Instance of the <see cref="ExplosionG"/>-class
        /// </summary>
        /// <param name="model">Billboard-model</param>
        /// <param name="texture">Billboard-Texture</param>
        public ExplosionG(Model model, Texture2D texture)
        {
            //Initlialize fireBall 
            fireBall = model;
            this.texture = texture;

            cloudPositions = new Vector3[15];
            cloudDirections = new float[15];
            cloudRotations = new float[15];

            // Each heading is a random angle in [0, 2π), so the clouds spread in every direction.
            for (int i = 0; i < cloudDirections.Length; i++)
                cloudDirections[i] = (float)(2 * Math.PI * random.NextDouble());
        }

        /// <summary>
        /// Initializes a smokecloud
        /// </summary>
        /// <param name="model">The given model</param>
        public void AddBillboard(Model model)
        {
            // The smoke billboard reuses the texture passed to the constructor for the fireball.
            smokeCloud = new Billboard(model, texture);
        }

        /// <summary>
        /// Updates the displayed explosion
        /// </summary>
        /// <param name="localTime">The corresponding time</param>
        public void Update(float localTime)
        {
            //Update billboards
            expandedScale = scale*(localTime + 0.3f);
            smokeCloud.Scale = expandedScale;
            // The billboard takes the scale before this 0.2 bump, and the fireball in Draw uses
            // the bumped value. At localTime 0.5 and scale 1, the smoke scale is 0.8 and the
            // fireball scale is 1.0.
            expandedScale += 0.2f;

            //update the fade
            fireFade = (float)(Math.Max(1.0 - 2 * localTime, 0.0));
            // fireFade falls linearly from 1 at time 0 to 0 at 0.5 and stays there. smokeFade is a
            // tent clamped to 0..1: it is 0 at t=0, 0.75 at t=0.25, 1 at t=0.5 and 0 again at t=1.
            smokeFade = MathHelper.Clamp((float)(-Math.Abs(3 * localTime - 1.5) + 1.5), 0, 1);

            //update cloudspositions
            for (int index = 0; index < 10; index++)
            {
                // The first ten clouds spread fast and then slow down, with radius 1.6·t^0.2
                // (about 1.39 at t=0.5), while rising slowly from a height of 0.1.
                float x = (float)(scale*(Math.Cos(cloudDirections[index])*Math.Pow(localTime, 0.2) * 1.6));
                float z = (float)(scale*(Math.Sin(cloudDirections[index]) * Math.Pow(localTime, 0.2) * 1.6));
                float y = scale*0.4f*localTime + 0.1f;

                cloudPositions[index] = new Vector3(x, y, z);
            }

            for (int index = 10; index < cloudPositions.Length; index++)
            {
                // The last five clouds drift outward linearly at 0.6 per unit of time and climb
                // higher, to 2·t^0.4 (about 1.52 at t=0.5), forming a rising column.
                float x = (float)(scale*(Math.Cos(cloudDirections[index]) * 0.6 * localTime));
                float z = (float)(scale*(Math.Sin(cloudDirections[index]) * 0.6 * localTime));
                float y = scale*2 * (float)Math.Pow(localTime, 0.4);

                cloudPositions[index] = new Vector3(x, y, z);
            }
        }

        /// <summary>
        /// Draws the explosion
        /// </summary>
        /// <param name="gameTime">gametime</param>
        /// <param name="view">view-matrix</param>
        /// <param name="projection">projection</param>
        /// <param name="position">explosion-position</param>
        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 position)
        {
            //calculate the Absolute Transforms
            Matrix[] absoluteTransform = new Matrix[fireBall.Bones.Count];
            // Absolute bone transforms place each mesh relative to the model root before the
            // explosion's own rotation and placement are applied.
            fireBall.CopyAbsoluteBoneTransformsTo(absoluteTransform);

            //draw the FireBall
            foreach (ModelMesh mesh in fireBall.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // The mesh is translated by position/expandedScale before being scaled by
                    // expandedScale. Because the scale also multiplies the translation, the mesh
                    // lands back at position while its geometry grows. Update leaves expandedScale
                    // at 0.5 or more when time is non-negative and scale is 1.
                    Matrix world = (absoluteTransform[mesh.ParentBone.Index])*(Matrix.CreateRotationY(rotation))*
                                    (Matrix.CreateTranslation(position/expandedScale))*(Matrix.CreateScale(expandedScale));

                    // The effect must provide a Billboard technique and the xFade, xView,
                    // xProjection, xTexture and xWorld parameters, because they are looked up by
                    // these names.
                    effect.CurrentTechnique = effect.Techniques["Billboard"];
                    effect.Parameters["xFade"].SetValue(fireFade);

                    effect.Parameters["xView"].SetValue(view);
                    effect.Parameters["xProjection"].SetValue(projection);

                    effect.Parameters["xTexture"].SetValue(texture);

                    effect.Parameters["xWorld"].SetValue(world);
                }

                mesh.Draw();
            }

            //draw 15 billboards used for the smokecloud
            for (int count = 0; count < cloudPositions.Length; count++)
                smokeCloud.Draw(gameTime, view, projection, position + cloudPositions[count],cloudRotations[count], smokeFade);
        }
    }
}
