/*
 * Plays a fireball effect at a fixed point. The owner must call MakeDrawable and then
 * MakeSmokeDrawable before Update or Draw, because both forward to the ExplosionG that
 * MakeDrawable creates. Update advances a local clock in seconds, and exists reports true only
 * until that clock reaches one second.
 */
#region using-statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Graphics.Props;
using AotPC.Interfaces;
#endregion

namespace AotPC.Entities.Props
{
    public class Explosion : IDrawableG
    {
        private float localTime = 0;
        private ExplosionG explosionGraphics;
        private Vector3 position;

        public bool exists()
        {
            return localTime < 1f;
        }

        public string GetTypeOfEntity()
        {
            // GraphicsHandle splits this string on the space: the first word picks the model and
            // texture, the second picks the smoke model, and the full string selects alpha
            // blending when drawn.
            return "Fireball Billboard";
        }

        private float duration = 2f;
        private float scale = 1f;

        public Explosion(Vector3 position)
        {
            this.position = position;
            localTime = 0;
        }

        public Explosion(Vector3 position, float scale, float duration)
        {
            localTime = 0;
            this.position = position;
            this.scale = scale;
            this.duration = duration;
        }

        public void Update(GameTime gametime)
        {
            // Milliseconds is only the millisecond component of the elapsed time, so a 1.5 s frame
            // adds 0.5; a 16.7 ms frame adds 0.016.
            localTime += gametime.ElapsedGameTime.Milliseconds / 1000f;
            if (localTime < 1f)
                explosionGraphics.Update(localTime);
        }

        public void MakeDrawable(Model model, Texture2D texture)
        {
            explosionGraphics = new ExplosionG(model, texture);
        }

        public void MakeSmokeDrawable(Model model)
        {
            explosionGraphics.AddBillboard(model);
        }

        public void Draw(GameTime gameTime, Matrix view, Matrix projection, TerrainGeneration.Terrain terrain)
        {
            explosionGraphics.Draw(gameTime, view, projection, position);
        }
    }
}
