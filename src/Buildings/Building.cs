/*
 * Ties a building's logic object to its graphics. The logic decides where the building is and
 * whether it still exists, and Draw lifts the logic's 2D map point onto the terrain before handing
 * it to the graphics. The graphics arrive later through AddGraphics, so a building can live as
 * logic alone until it is made drawable.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Entities;
using AotPC.Interfaces;
using AotPC.TerrainGeneration;

namespace AotPC.Buildings
{
    /// <summary>
    /// A building on the map: its logic and the graphics drawn on the terrain at its position.
    /// </summary>
    public abstract class Building : Entity, IDrawableG
    {
        private string type;
        private ITowerLogic buildingLogic;
        private BuildingG buildingGraphics;

        public ITowerLogic BuildingLogic
        {
            get { return buildingLogic; }
        }

        public Building(string type, ITowerLogic buildingLogic)
        {
            this.type = type;
            this.buildingLogic = buildingLogic;
        }

        /// <summary>
        /// Must run before Draw, which uses the graphics without a null check.
        /// </summary>
        public void AddGraphics(BuildingG buildingGraphics)
        {
            this.buildingGraphics = buildingGraphics;
        }

        public abstract void MakeDrawable(Model model, Texture2D texture);

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection, Terrain terrain)
        {
            Vector2 position = buildingLogic.getPosition();
            // The 2D Y becomes world Z and the height comes from the terrain, so (3, 7) on ground
            // at 1.2 draws at (3, 1.2, 7).
            buildingGraphics.Draw(gameTime, view, projection, new Vector3(position.X, terrain.GetAltitude(position.X, position.Y), position.Y));
        }

        public bool exists()
        {
            return buildingLogic.isAlive();
        }

        public string GetTypeOfEntity()
        {
            return type;
        }
    }
}
