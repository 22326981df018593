/*
 * Holds global settings and tuning tables as static fields. Several of them are mutable and are
 * filled at runtime. TerrainGenerator writes MapSize from the loaded heightmap.
 * CoordinatesConverter and EntityTracker read MapSize, LogicMapSize and ScaleFactorForMapTiles for
 * every grid conversion, so these must be set before any world-to-grid lookup.
 */
namespace AotPC
{
    class GameConstants
    {
        public static int MapSize = 0; //Size of the heightmap
        public static int LogicMapSize = 0; //Size of the logic map
        
        public static bool WireFrameOn = false;

        public static double NoMansBoundary = 1; // Minimale Distanz zu einem Objektrand (für Kollisionsberechnung)

        public static string Shader = "Shaders/TestShader";

        public static string LoadGraphics = "LoadGraphics.txt";

        /// <summary>
        /// Asset name that TerrainGenerator loads. It must hold a valid name, such as HeightMap1 or
        /// HeightMap2, before terrain is generated.
        /// </summary>
        public static string HeightMap = "";
        public static readonly string HeightMap1 = "Images/Maps/castlehill_heightmap3";
        public static readonly string HeightMap2 = "Images/Maps/castlehill_heightmap2";
        public static string GrassTexture2 = "Images/Tiles/grass_tile2";
        public static string CliffTexture2 = "Images/Tiles/cliff_tile2";

        /// <summary>
        /// Ratio between heightmap pixels and logic cells in CoordinatesConverter. With MapSize 256
        /// the logic grid spans 256/4 = 64 cells.
        /// </summary>
        public static int ScaleFactorForMapTiles = 4;

        public static float SkydomeRadius = 72;

        public static float gravity = 9.81f;

        /// <summary>
        /// EntityTracker.GetEnemiesInRange includes towers only when this value is above 1.
        /// </summary>
        public static int Difficulty = 1;

        /// <summary>
        /// Each of these tables has three entries. Infantry health, damage and speed rise across
        /// them, while tower health, damage, reload values and blast radius move the opposite way.
        /// </summary>
        public static readonly int[] baseHealthInfantry = {75, 100, 125};
        public static readonly int[] baseDamageInfantry = {4, 7, 10};
        public static readonly float[] baseSpeedInfantry = {.5f, 1f, 1.5f};
        public static readonly int[] baseHealthTowers = { 1000, 800, 600 };
        public static readonly int[] baseMaxDamageMain = {625, 500, 350};
        public static readonly int[] baseMaxDamageSquare = { 40, 30, 20 };
        
        public static readonly float[] TowerReload = {500, 700, 900};
        public static readonly float[] baseDamageRadiusCannonBall = { 5f, 3f, 2f };

        public static readonly float MasterVolume = 1.0f;
        public static readonly float MusicVolume = 0.25f;
        public static readonly float SfxVolume = 0.5f;
    }
}
