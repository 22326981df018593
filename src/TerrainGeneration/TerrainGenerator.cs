/*
 * Builds the terrain from a square heightmap texture named by GameConstants.HeightMap. It also
 * hands that texture to the shader and loads the grass and cliff textures. As a side effect it
 * sets GameConstants.MapSize to the heightmap's width, which the coordinate conversions depend on.
 */
namespace AotPC.TerrainGeneration
{

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    public static class TerrainGenerator
    {
        private static float[,] heights;

        public static Terrain LoadMapFromImageWithTexture(ContentManager Content, Game game, GraphicsDevice gd, Effect shader)
        {
            Texture2D heightmap = Content.Load<Texture2D>(GameConstants.HeightMap);
            if (heightmap.Width != heightmap.Height)
            {
                // Non-square heightmaps are rejected before MapSize is written.
                throw new System.FormatException("Heightmap has to be square!");
            }
            GameConstants.MapSize = heightmap.Width;
            // The shader must define an "xHeightmap" parameter.
            shader.Parameters["xHeightmap"].SetValue(heightmap);
            Texture2D grassTexture = Content.Load<Texture2D>(GameConstants.GrassTexture2);
            Texture2D cliffTexture = Content.Load<Texture2D>(GameConstants.CliffTexture2);

            Color[] terrainColorArray = new Color[GameConstants.MapSize * GameConstants.MapSize];
            heightmap.GetData(terrainColorArray);

            heights = new float[GameConstants.MapSize, GameConstants.MapSize];

            for (int x = 0; x < GameConstants.MapSize; x++)
            {
                for (int y = 0; y < GameConstants.MapSize; y++)
                {
                    // Pixels are stored row by row, so heights[x, y] is column x of row y. Height
                    // is the red channel times 0.1, giving 0 to 25.5; for example, red 200 gives
                    // 20.
                    heights[x, y] = terrainColorArray[x + y * GameConstants.MapSize].R * 0.1f;
                }
            }

            return new Terrain(game, gd, heights, shader, grassTexture, cliffTexture);
        }
    }
}
