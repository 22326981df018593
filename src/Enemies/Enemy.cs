using AotPC.Entities;
using AotPC.Graphics.Props;
using AotPC.Interfaces;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Enemies
{
    /// <summary>
    /// Abstract Enemy class providing common interface and base code
    /// </summary>
    public abstract class Enemy : Entity, IDrawableG
    {
        private EnemyG enemyGraphics;

        private EnemyL enemyLogic;

        private float scaleFactor;

        private string typeOfEnemy;

        /// <summary>
        /// Provide a method to initialize and load content
        /// </summary>
        /// <param name="model">The model of the enemy</param>
        /// <param name="texture">The texture of the enemy</param>
        public abstract void MakeDrawable(Model model, Texture2D texture);

        /// <summary>
        /// gets the logic of the enemy
        /// </summary>
        /// <returns>Returns the logic of the enemy</returns>
        public EnemyL getLogic()
        {
            return enemyLogic;
        }

        /// <summary>
        /// verifies if the enemy exists
        /// </summary>
        /// <returns>Returns whether the enemy exists</returns>
        public bool exists()
        {
            // Whether the enemy exists is decided entirely by its logic object.
            return enemyLogic.isAlive();
        }

        /// <summary>
        /// gets the type of the enemy
        /// </summary>
        /// <returns>Returns the type of the enemy</returns>
        public string GetTypeOfEntity()
        {
            return typeOfEnemy;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Enemy"/> class
        /// </summary>
        /// <param name="type">The type of enemy</param>
        /// <param name="enemyLogic">The logic of the enemy</param>
        /// <param name="scale">The scale of the enemy graphics</param>
        public Enemy(string type, EnemyL enemyLogic, float scale)
        {
            typeOfEnemy = type;
            this.enemyLogic = enemyLogic;
            scaleFactor = scale;
        }

        /// <summary>
        /// Adds the graphics to the enemy
        /// </summary>
        /// <param name="enemyGraphics">The graphics of the enemy</param>
        public virtual void AddGraphics(EnemyG enemyGraphics)
        {
            // Draw uses these graphics, so they must be added before the first draw.
            this.enemyGraphics = enemyGraphics;
        }

        /// <summary>
        /// Draws the enemy accordingly
        /// </summary>
        /// <param name="gameTime">gameTime of the enemy</param>
        /// <param name="view">Viewmatrix of the camera</param>
        /// <param name="projection">Projectionmatrix of the camera</param>
        /// <param name="terrain">Terrain to help with positioning</param>
        public void Draw(GameTime gameTime, Matrix view, Matrix projection, Terrain terrain)
        {
            // The logic works on a 2D ground plane whose Y is world z. The graphics are drawn in
            // coordinates divided by scaleFactor. Altitude is sampled at the unscaled point and
            // then scaled down as well. With scale 2 and logic position (10,4), the enemy draws at
            // x 5 and z 2, at half the terrain height found at (10,4).
            float x = (1 / scaleFactor) * enemyLogic.getPosition().X;
            float z = (1 / scaleFactor) * enemyLogic.getPosition().Y;
            float y = (1 / scaleFactor) * terrain.GetAltitude(scaleFactor * x, scaleFactor * z);
            enemyGraphics.Draw(gameTime, new Vector3(x, y, z), enemyLogic.getRotation(), view, projection);
        }
    }
}
