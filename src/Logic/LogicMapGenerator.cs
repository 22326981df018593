using System;
using Microsoft.Xna.Framework;
using AotPC.Interfaces;
using AotPC.Utils;
using System.Collections.Generic;
using AotPC.TerrainGeneration;

namespace AotPC.Logic
{
    public class LogicMapGenerator
    {

        /// <summary>
        /// This function will generate the logic map and also call some others functions.
        /// </summary>
        /// <param name="WorldMap">This is our world map</param>
        /// <returns>It will return some mapt tiles in one matrix</returns>
        public static MapTile[,] GenerateLogicalMap(Terrain WorldMap)
        {
            // MapSize must split evenly into logic tiles, or a strip of terrain at the edge would
            // belong to no tile. For example, MapSize 128 with scale 4 gives 32 logic tiles per
            // side.
            if (GameConstants.MapSize % GameConstants.ScaleFactorForMapTiles != 0)
            {
                throw new FormatException("The scale factor for logic tiles is not a factor in the terrainSize");
            }

            // Other code reads LogicMapSize from GameConstants, including the threat matrix size
            // in MainTowerL, so this must run before those readers.
            GameConstants.LogicMapSize = GameConstants.MapSize / GameConstants.ScaleFactorForMapTiles;

            MapTile[,] LogicalMap = new MapTile[GameConstants.LogicMapSize, GameConstants.LogicMapSize];

            // Order matters. Tiles must exist before they are linked, links must exist before
            // accessibility is set on them, and build rules count the accessible links.
            InitializeLMap(LogicalMap);

            ConnectLTiles(LogicalMap);

            CalculateLHeightDifferences(WorldMap, LogicalMap);

            setBuildAccessibility(WorldMap, LogicalMap);

            calculateNoMansLandConst();

            return LogicalMap;
        }

        /// <summary>
        /// This will just calculate the no man's land buffer, 
        /// half the distance between two neighbouring logic tiles. 
        /// </summary>
        private static void calculateNoMansLandConst()
        {
            // Tile spacing is taken from two neighbouring tiles in one row, which assumes the
            // spacing is the same everywhere. If neighbouring centres are 4 apart, NoMansBoundary
            // becomes 2.
            Vector2 start = CoordinatesConverter.MatrixToWorld(1, 1);
            Vector2 next = CoordinatesConverter.MatrixToWorld(1, 2);
            double dist = Vector2.Distance(start, next);
            dist /= 2;

            GameConstants.NoMansBoundary = dist;
        }

        /// <summary>
        /// This will set the position for all mapTiles in our array.
        /// </summary>
        /// <param name="logicalMap">This is our logic map array that we are going to initialize.</param>
        private static void InitializeLMap(MapTile[,] logicalMap)
        {
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                Vector2 position;
                for (int j = 0; j < GameConstants.LogicMapSize; j++)
                {
                    //Calculate the position of this tile.
                    position = CoordinatesConverter.MatrixToWorld(i, j);
                    // Every tile gets its own empty list of attackables.
                    logicalMap[i, j] = new MapTile(position, new LinkedList<IAttackable>());
                }
            }
        }


        /// <summary>
        /// This will connect all the logicTiles in our array to neighbouring tiles, if they exist.
        /// </summary>
        private static void ConnectLTiles(MapTile[,] logicMap)
        {
            // Neighbour slots are 0 = (i, j+1), 1 = (i-1, j+1), 2 = (i-1, j), 3 = (i-1, j-1), 4 =
            // (i, j-1), 5 = (i+1, j-1), 6 = (i+1, j) and 7 = (i+1, j+1). The opposite slot is
            // always (k + 4) % 8. On the border, slots with no neighbour are left unset.
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                for (int j = 0; j < GameConstants.LogicMapSize; j++)
                {


                    if (j < GameConstants.LogicMapSize - 1)
                    {
                        logicMap[i, j].SetMapTile(0, logicMap[i, j + 1]);
                    }
                    if (j < GameConstants.LogicMapSize - 1 && i > 0)
                    {
                        logicMap[i, j].SetMapTile(1, logicMap[i - 1, j + 1]);
                    }
                    if (i > 0)
                    {
                        logicMap[i, j].SetMapTile(2, logicMap[i - 1, j]);
                    }
                    if (j > 0 && i > 0)
                    {
                        logicMap[i, j].SetMapTile(3, logicMap[i - 1, j - 1]);
                    }
                    if (j > 0)
                    {
                        logicMap[i, j].SetMapTile(4, logicMap[i, j - 1]);
                    }
                    if (i < GameConstants.LogicMapSize - 1 && j > 0)
                    {
                        logicMap[i, j].SetMapTile(5, logicMap[i + 1, j - 1]);
                    }
                    if (i < GameConstants.LogicMapSize - 1)
                    {
                        logicMap[i, j].SetMapTile(6, logicMap[i + 1, j]);
                    }
                    if (j < GameConstants.LogicMapSize - 1 && i < GameConstants.LogicMapSize - 1)
                    {
                        logicMap[i, j].SetMapTile(7, logicMap[i + 1, j + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// This will "calculate" the height for the logicTile. 
        /// </summary>
        private static void CalculateLHeightDifferences(Terrain map, MapTile[,] lmap)
        {
            float[,] heights = new float[GameConstants.LogicMapSize, GameConstants.LogicMapSize];
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                for (int j = 0; j < GameConstants.LogicMapSize; j++)
                {
                    // Logic tile (i, j) covers terrain cells starting at i*scale and j*scale. With
                    // scale 4, tile (2, 3) covers rows 8 to 11 and columns 12 to 15.
                    int starti = i * GameConstants.ScaleFactorForMapTiles;
                    int startj = j * GameConstants.ScaleFactorForMapTiles;

                    heights[i, j] = fillAverageHeight(map, starti, startj);
                }
            }

            setAccessibility(lmap, heights);
        }

        /// <summary>
        /// This functions will get the 'average' height of the normal tiles.
        /// </summary>
        private static float fillAverageHeight(Terrain map, int startX, int startY)
        {
            float val = 0;
            for (int i = 0; i < GameConstants.ScaleFactorForMapTiles; i++)
            {
                for (int j = 0; j < GameConstants.ScaleFactorForMapTiles; j++)
                {
                    val += map.GetLogicAltitude(
                        startX + i,
                        startY + j);
                }
            }
            // The sum is divided by scale squared, which is 16 samples for scale 4.
            val /= GameConstants.ScaleFactorForMapTiles * GameConstants.ScaleFactorForMapTiles;
            return val;
        }

        /// <summary>
        /// This will determine if the actual path is accessible or now by checking the difference in height between the mapTiles.
        /// </summary>
        /// <param name="lmap">Our logic map</param>
        /// <param name="heights">The height for our logic tiles.</param>
        private static void setAccessibility(MapTile[,] lmap, float[,] heights)
        {
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                for (int j = 0; j < GameConstants.LogicMapSize; j++)
                {
                    // Only four directions are tested here: right, down, down-right and down-left.
                    // Each test also marks the opposite slot on the neighbour, so the other four
                    // directions are filled when the neighbour is visited.
                    if (isAccessible(heights, lmap, i, j, 0, 1))
                    {
                        lmap[i, j].SetAccessibility(0, true);
                        lmap[i, j + 1].SetAccessibility(4, true);
                    }

                    if (isAccessible(heights, lmap, i, j, 1, 0))
                    {
                        lmap[i, j].SetAccessibility(6, true);
                        lmap[i + 1, j].SetAccessibility(2, true);
                    }

                    if (isAccessible(heights, lmap, i, j, 1, 1))
                    {
                        lmap[i, j].SetAccessibility(7, true);
                        lmap[i + 1, j + 1].SetAccessibility(3, true);
                    }

                    if (isAccessible(heights, lmap, i, j, 1, -1))
                    {
                        lmap[i, j].SetAccessibility(5, true);
                        lmap[i + 1, j - 1].SetAccessibility(1, true);
                    }
                }
            }
        }

        /// <summary>
        /// This function will determine if it is accessible or not, by calculating if the height difference is smaller then 1.5. and not under the sea level. 
        /// </summary>
        /// <param name="heightMap">The heights of our logic tiles.</param>
        /// <param name="lmap">Our actuall logic map</param>
        /// <param name="x">Rows in array.</param>
        /// <param name="y">Columns in array.</param>
        /// <param name="xOf">We are going to add this|minus this in rows in array. This will help us to find out if there is another tile next to it.</param>
        /// <param name="yOf">We are going to add this|minus this in columns in array. This will help us to find out if there is another tile next to it.</param>
        private static bool isAccessible(float[,] heightMap, MapTile[,] lmap, int x, int y, int xOf, int yOf)
        {
            // A neighbour off the map always gives false. This keeps the j+1, i+1 and j-1 indexing
            // in setAccessibility inside the array.
            if (x + xOf >= 0 && x + xOf < GameConstants.LogicMapSize && y + yOf >= 0 && y + yOf < GameConstants.LogicMapSize)
            {
                float currentH = heightMap[x, y];
                float nextH = heightMap[x + xOf, y + yOf];

                // Both tiles must average at least 0.2 and differ by less than 1.5. Heights 0.5
                // and 1.9 pass, but 0.1 and 0.5 fail.
                return Math.Abs(currentH - nextH) < 1.5f && nextH >= 0.2f && currentH >= 0.2f;
            }
            return false;
        }


        /// <summary>
        /// This funciton will set all tiles that we cant build on to false.
        /// </summary>
        private static void setBuildAccessibility(Terrain WorldMap, MapTile[,] logicalMap)
        {
            int count = 0;
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                for (int j = 0; j < GameConstants.LogicMapSize; j++)
                {

                    count = countAccessible(logicalMap[i, j]);
                    // A tile is buildable only if the terrain at its centre is at least 1 high and
                    // at least four of its eight links are accessible.
                    logicalMap[i, j].Buildable = WorldMap.GetAltitude(logicalMap[i, j].PositionOfCenter) >= 1 && count >= 4;


                }
            }
        }

        /// <summary>
        /// This function will count how many accessible tiles we have next to us.
        /// </summary>
        private static int countAccessible(MapTile mapTile)
        {
            int sum = 0;
            for (int i = 0; i < 8; i++)
            {
                if (mapTile.AccessibleTileAtIndex(i))
                {
                    sum++;
                }
            }

            return sum;
        }
    }

}
