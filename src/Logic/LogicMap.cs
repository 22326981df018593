using System;
using System.Collections.Generic;
using AotPC.Enemies;
using AotPC.Utils;
using AotPC.Buildings;
using AotPC.Interfaces;
using Microsoft.Xna.Framework;
using System.Diagnostics;

namespace AotPC.Logic
{
    /// <summary>
    /// All logic map code.
    /// </summary>
    public class LogicMap : IAttackableLocations
    {
        //Stores a map of MapTile objects
        MapTile[,] logicMap;
        int mapHeight, mapWidth;

        ThreatValue[,] threatMatrix;

        /// <summary>
        /// Creates an array of maptiles of the same size as the terrain.
        /// Includes code to edit path through map.
        /// </summary>
        /// <param name="map">Map of terrain.</param>
        public LogicMap(TerrainGeneration.Terrain map)
        {
            mapWidth = map.Width;
            mapHeight = map.Height;

            // Indexed as [x, y] with x running to mapHeight and y to mapWidth, so non-square
            // terrain needs the matching index order everywhere.
            logicMap = new MapTile[mapHeight, mapWidth];

            // Order matters: tiles must exist before they are linked, and links must exist before
            // accessibility flags are set on them.
            InitializeMap();
            ConnectTiles();
            CalculateHeightDifferences(map);
        }

        /// <summary>
        /// Goes through map and calculates height difference between each square and and adjacent squares.
        /// Stores result if height is passable.
        /// </summary>
        /// <param name="map">Map of terrain.</param>
        private void CalculateHeightDifferences(TerrainGeneration.Terrain map)
        {
            for (int mapHeightIndex = 0; mapHeightIndex < mapHeight; mapHeightIndex++)
            {
                for (int mapWidthIndex = 0; mapWidthIndex < mapWidth; mapWidthIndex++)
                {
                    CheckHeight(mapHeightIndex, mapWidthIndex, map);
                }
            }
        }

        /// <summary>
        /// Calculuates if terrain is below easily doable height.
        /// </summary>
        /// <param name="currentWorldCoordinate">Current square we are evaluating.</param>
        /// <param name="x">Base X.</param>
        /// <param name="y">Base Y.</param>
        /// <param name="xOffset">X change.</param>
        /// <param name="yOffset">Y change.</param>
        /// <param name="map">Terrain.</param>
        /// <returns>Whether or not it is easily doable to go to that square at that is at position x + xOffset, y + yOffset.</returns>
        private Boolean IsPassable(Vector2 currentWorldCoordinate, int x, int y, int xOffset, int yOffset, TerrainGeneration.Terrain map)
        {
            getWorldCoordinates(x + xOffset, y + yOffset);
            // Negative logic altitude counts as water, so the target square is never passable
            // regardless of slope.
            if(map.GetLogicAltitude(x + xOffset, y + yOffset) < 0) // If next square is in water, it should not be passable.
            {
                return false;
            }
            float heightDifference = Math.Abs(map.GetLogicAltitude(x + xOffset, y + yOffset) - map.GetLogicAltitude(x, y));
            // A slope below 0.7 is walkable in both directions, because the difference is taken as
            // an absolute value.
            return heightDifference < 0.7;
        }

        /// <summary>
        /// Checks if height is acceptable between current position and it's surrounding squares and then marks it if it is.
        /// </summary>
        /// <param name="x">X-position with logic matrix as reference.</param>
        /// <param name="y">Y-position with logic matrix as reference.</param>
        /// <param name="map">The terrain map of which height we can ask.</param>
        private void CheckHeight(int x, int y, TerrainGeneration.Terrain map)
        {
            // The result is ignored; the call is made only for its side effect on the terrain.
            map.GetAltitude(x, y); // <--- Just to make sure base quadrant is initialized
            Vector2 currentWorldCoordinate = getWorldCoordinates(x, y);
        
            // Each passable step is marked on both tiles, at direction index d here and at the
            // opposite index (d+4) mod 8 on the neighbour, so links stay symmetric.
            if (IsPassable(currentWorldCoordinate, x, y, 0, 1, map)) //Check if we can go to the top right from current position
            {
                // Only four of the eight directions are checked from each tile; the other four are
                // filled in when the neighbouring tile runs this method.
                logicMap[x, y].SetAccessibility(0, true);
                logicMap[x, y+1].SetAccessibility(4, true);
            }
            if (IsPassable(currentWorldCoordinate, x, y, 1, 0, map)) //Check if we can go to the bottom right from current position
            {
                logicMap[x, y].SetAccessibility(6, true);
                logicMap[x+1, y].SetAccessibility(2, true);
            }
            if (IsPassable(currentWorldCoordinate, x, y, 1, 1, map)) //Check if we can go to the bottom left from current position
            {
                logicMap[x, y].SetAccessibility(7, true);
                logicMap[x+1, y+1].SetAccessibility(3, true);
            }
            if (IsPassable(currentWorldCoordinate, x, y, 1, -1, map))//Check if we can go to the up left from current position
            {
                logicMap[x, y].SetAccessibility(5, true);
                logicMap[x+1, y-1].SetAccessibility(1, true);
            }
        } 

        /// <summary>
        /// Sets the quadrants surrounding current position to be approachable.
        /// </summary>
        private void ConnectTiles()
        {
            // Direction indices run 0 to 7 around the tile, and each one pairs with the index four
            // away on the neighbour it points to.
            for (int currentX = 0; currentX < mapHeight; currentX++)
            {
                for (int currentY = 0; currentY < mapWidth; currentY++)
                {
                    //Check which other tiles are next to this quadrant and whether they are passable.
                    if (currentY < mapWidth - 1)
                    {
                        logicMap[currentX, currentY].SetMapTile(0, logicMap[currentX, currentY + 1]);
                    }

                    // Each neighbour is linked only when it lies inside the grid, so edge tiles
                    // have fewer than eight links.
                    if (currentY < mapWidth - 1 && currentX > 0)
                    {
                        logicMap[currentX, currentY].SetMapTile(1, logicMap[currentX - 1, currentY + 1]);
                    }

                    if (currentX > 0)
                    {
                        logicMap[currentX, currentY].SetMapTile(2, logicMap[currentX - 1, currentY]);
                    }

                    if (currentY > 0 && currentX > 0)
                    {
                        logicMap[currentX, currentY].SetMapTile(3, logicMap[currentX - 1, currentY - 1]);
                    }

                    if (currentY > 0)
                    {
                        logicMap[currentX, currentY].SetMapTile(4, logicMap[currentX, currentY - 1]);
                    }

                    if (currentX < mapHeight - 1 && currentY > 0)
                    {
                        logicMap[currentX, currentY].SetMapTile(5, logicMap[currentX + 1, currentY - 1]);
                    }

                    if (currentX < mapHeight - 1)
                    {
                        logicMap[currentX, currentY].SetMapTile(6, logicMap[currentX + 1, currentY]);
                    }

                    if (currentY < mapWidth - 1 && currentX < mapHeight - 1)
                    {
                        logicMap[currentX, currentY].SetMapTile(7, logicMap[currentX + 1, currentY + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes each tile in map.
        /// </summary>
        private void InitializeMap()
        {
            Vector2 worldcoordinate;
            for(int tileMapX = 0; tileMapX < logicMap.GetLength(0); tileMapX++) {
                for(int tileMapY = 0; tileMapY < logicMap.GetLength(1); tileMapY++){
                    worldcoordinate = this.getWorldCoordinates(tileMapX, tileMapY);
                    // Every tile starts with its own empty enemy list.
                    logicMap[tileMapX, tileMapY] = new MapTile(worldcoordinate, new LinkedList<EnemyL>());
                }
            }
        }

        /// <summary>
        /// Checks if we are going outside the logic map.
        /// </summary>
        /// <param name="value">Index.</param>
        /// <param name="max">Maximum index.</param>
        /// <returns>New value within bounds.</returns>
        private int checkBoundary(int value, int max)
        {
            // Clamps to the range 0 to max-1, so coordinates off the map snap onto the nearest
            // edge tile.
            if(value >= max) {
                value = max - 1;
            }
            if(value < 0) {
                value = 0;
            }
            return value;
        }

        /// <summary>
        /// Converts Vector2 worldCoordinate to a Point that acts an index in the logic matrix.
        /// </summary>
        /// <param name="worldCoordinate">Location in the board game.</param>
        /// <returns>Representative index</returns>
        private Point getPositionInMatrix(Vector2 worldCoordinate)
        { 
            // Rounds to the nearest whole cell. Example with mapHeight = mapWidth = 64: world
            // (3.4, 10.6) rounds to (3, 11), then X = 3 + 32 = 35 and Y = -(11 - 32) = 21.
            Point matrixPosition = new Point((int)Math.Round(worldCoordinate.X), (int)Math.Round(worldCoordinate.Y));

            //Take row translation from matrix into account
            matrixPosition.X = checkBoundary((matrixPosition.X + mapHeight / 2), mapHeight);
            // World Y increases opposite to the matrix index, which is why it is negated after the
            // offset.
            matrixPosition.Y = checkBoundary((-(matrixPosition.Y - (mapWidth / 2))), mapWidth);

            return matrixPosition;
        }

        /// <summary>
        /// Converts a Vector2 position in a matrix to world coordinates.
        /// </summary>
        /// <param name="x">Row index</param>
        /// <param name="y">Column index</param>
        /// <returns></returns>
        private Vector2 getWorldCoordinates(int x, int y)
        {
            Vector2 worldPosition = new Vector2(x, y);
            // Inverse of getPositionInMatrix: with a 64-cell map, index (35, 21) gives world (3,
            // 11).
            worldPosition.X -= mapHeight / 2;
            worldPosition.Y = mapWidth / 2 - worldPosition.Y;

            return worldPosition;
        }

        /// <summary>
        /// Adds a tower to the concerning index in the logic map.
        /// </summary>
        /// <param name="toBeAdded">Tower to be added to map.</param>
        public void addTower(BuildingL toBeAdded)
        {
            //Add logic tower to logicmap
            Vector2 towerPosition = toBeAdded.getPosition();
            Point pointInMap = getPositionInMatrix(towerPosition);
            // Only one tower is kept per tile; adding another at the same tile replaces the
            // reference.
            logicMap[pointInMap.X, pointInMap.Y].Tower = toBeAdded;

            //Add threats from tower at this position
            threatMatrix = toBeAdded.GetThreatMatrix();
            addTowerThreat(pointInMap);
        }

        /// <summary>
        /// Returns an IAttackable at the exact coordinate of the entity enemy.
        /// </summary>
        /// <param name="positionOfEntity">The position of the entity.</param>
        /// <returns>An IAttackable object of interest.</returns>
        public IAttackable getClosestAttackableAtPosition(Vector2 positionOfEntity)
        {
            Point pointInMap = getPositionInMatrix(positionOfEntity);
            // Returns only what is on the tile at that exact position, which can be null when no
            // tower stands there.
            return logicMap[pointInMap.X, pointInMap.Y].Tower;
        }

        /// <summary>
        /// Places a threatmatrix at the nearby tower position.
        /// </summary>
        /// <param name="towerPosition">The position where the tower is.</param>
        private void AddThreatsToQuadrant(Point towerPosition, int directionX, int directionY, int checkDirectionY, int checkDirectionDiagonal, int checkDirectionX)
        {
            //Direction check
            directionX = CheckDirectionValue(directionX);
            // Any value is folded to -1 or 1, so zero counts as the positive direction.
            directionY = CheckDirectionValue(directionY);

            int quadrantX = towerPosition.X;
            int quadrantY = towerPosition.Y;

            //Starting positions of checking squares: the centre cell, which lies on the tower's tile
            int startX = threatMatrix.GetLength(0) / 2;
            int startY = threatMatrix.GetLength(1) / 2;
            int xIndex = startX;
            int yIndex = startY;

            //Changes orginally happen in each direction, as far as the matrix and the map reach
            for (; xIndex > 0 && xIndex < threatMatrix.GetLength(0) - 1 && quadrantX >= 0 && quadrantX < mapHeight; xIndex += directionX)
            {
                for (; yIndex > 0 && yIndex < threatMatrix.GetLength(1) - 1 && quadrantY >= 0 && quadrantY < mapWidth; yIndex += directionY)
                {
                    // Threat spreads only outward from cells already marked as added, and only
                    // across tile links marked accessible, so blocked terrain stops the spread.
                    if (threatMatrix[xIndex, yIndex].IsAdded)
                    {
                        // Each IsAdded check keeps a threat cell from being applied to the map
                        // more than once, even when it is reachable from several neighbours.
                        if (logicMap[quadrantX, quadrantY].AccessibleTileAtIndex(checkDirectionY) && !threatMatrix[xIndex, yIndex + directionY].IsAdded)
                        {
                            logicMap[quadrantX, quadrantY + directionY].changeThreat(threatMatrix[xIndex, yIndex + directionY]);
                            threatMatrix[xIndex, yIndex + directionY].IsAdded = true;
                        }
                        if (logicMap[quadrantX, quadrantY].AccessibleTileAtIndex(checkDirectionDiagonal) && !threatMatrix[xIndex + directionX, yIndex + directionY].IsAdded)
                        {
                            logicMap[quadrantX + directionX, quadrantY + directionY].changeThreat(threatMatrix[xIndex + directionX, yIndex + directionY]);
                            threatMatrix[xIndex + directionX, yIndex + directionY].IsAdded = true;
                        }
                        if (logicMap[quadrantX, quadrantY].AccessibleTileAtIndex(checkDirectionX) && !threatMatrix[xIndex + directionX, yIndex].IsAdded)
                        {
                            logicMap[quadrantX + directionX, quadrantY].changeThreat(threatMatrix[xIndex + directionX, yIndex]);
                            threatMatrix[xIndex + directionX, yIndex].IsAdded = true;
                        }
                    }
                    quadrantY += directionY;
                }
                quadrantX += directionX;
                quadrantY = towerPosition.Y;
                // The Y index is reset to startX rather than startY; the two are equal only when
                // the threat matrix is square.
                yIndex = startX;
            }
        }

        /// <summary>
        /// Maps any sign to a unit step, so callers may pass any magnitude.
        /// </summary>
        private int CheckDirectionValue(int direction)
        {
            if (direction < 0) { direction = -1; }
            else { direction = 1; }

            return direction;
        }

        public Vector2 GetNewDirection(Vector2 currentPosition, Vector2 currentDirection)
        {
            //Make sure direction is of length 1
            currentDirection = Vector2.Normalize(currentDirection);

            Point pointInMap = getPositionInMatrix(currentPosition);

            //If enemy is out of bounds it will turn around
            if (pointInMap.X <= 0 || pointInMap.X >= mapHeight - 1 || pointInMap.Y <= 0 || pointInMap.Y >= mapWidth - 1)
            {
                currentDirection = -currentDirection;
            }

            int lowestCostIndex = -1;

            //Determine movement in 8 quadrants: the link index of ConnectTiles in the heading's
            //direction, where world +X is matrix x + 1 and world +Y is matrix y - 1
            if (currentDirection.Y >= Math.Sin(MathHelper.ToRadians(360f / 16 + 360f / 8)))
            {
                lowestCostIndex = 4;
            }
            else if (currentDirection.Y <= -Math.Sin(MathHelper.ToRadians(360f / 16 + 360f / 8)))
            {
                lowestCostIndex = 0;
            }
            else if (currentDirection.X >= Math.Cos(MathHelper.ToRadians(360f / 16)))
            {
                lowestCostIndex = 6;
            }
            else if (currentDirection.X <= -Math.Cos(MathHelper.ToRadians(360f / 16)))
            {
                lowestCostIndex = 2;
            }
            else
            {
                if (currentDirection.X > 0)
                {
                    if (currentDirection.Y > 0)
                    {
                        lowestCostIndex = 5;
                    }
                    else
                    {
                        lowestCostIndex = 7;
                    }
                }
                else
                {
                    if (currentDirection.Y > 0)
                    {
                        lowestCostIndex = 3;
                    }
                    else
                    {
                        lowestCostIndex = 1;
                    }
                }
            }

            // If the tile in the heading's sector is reachable, the heading is kept unchanged;
            // only blocked moves fall back to threat steering.
            if (logicMap[pointInMap.X, pointInMap.Y].AccessibleTileAtIndex(lowestCostIndex))
            {
                return currentDirection;
            }
            else
            {
                MapTile highestThreat = logicMap[pointInMap.X, pointInMap.Y].highestThreatOfNeighbours(lowestCostIndex);
                // No neighbour to steer to returns a zero vector, which leaves the enemy standing.
                if (highestThreat == null)
                    return Vector2.Zero;
                else
                    return highestThreat.getDirectionTowardsSquare(currentPosition);
            }
        }

        private bool IsBetween(float value, float min, float max)
        {
            return (value >= min && value <= max);
        }

        /// <summary>
        /// Add threat quadrant matrix to map.
        /// </summary>
        /// <param name="towerPosition">The position of the tower.</param>
        private void addTowerThreat(Point towerPosition)
        {
            //Add tower's square threat value
            logicMap[towerPosition.X, towerPosition.Y].changeThreat(threatMatrix[threatMatrix.GetLength(0) / 2, threatMatrix.GetLength(1) / 2]);
            // Marks the centre cell, from which each quadrant's scan spreads.
            threatMatrix[threatMatrix.GetLength(0) / 2, threatMatrix.GetLength(1) / 2].IsAdded = true;

            Trace.WriteLine("First quadrant");
            // Each call covers one diagonal quadrant. The three direction indices are the links
            // checked for the vertical, diagonal and horizontal steps in that quadrant.
            AddThreatsToQuadrant(towerPosition, 1, 1, 0, 7, 6);

            Trace.WriteLine("Second quadrant");
            AddThreatsToQuadrant(towerPosition, -1, 1, 0, 1, 2);

            Trace.WriteLine("third quadrant");
            AddThreatsToQuadrant(towerPosition, -1, -1, 4, 3, 2);

            Trace.WriteLine("Fourth quadrant");
            AddThreatsToQuadrant(towerPosition, 1, -1, 4, 5, 6);

            SeeThreatLevels();
        }

        /// <summary>
        /// Gets the threat values and store in an array.
        /// Stored in array so we can peek at them.
        /// </summary>
        private void SeeThreatLevels()
        {
            // The array lives only inside this method and is dropped when it returns, so the
            // values can be read only while stopped in a debugger.
            int[,] threatMap = new int[logicMap.GetLength(0), logicMap.GetLength(1)];
            //Add all threat to the logic map
            for (int mapWidthIndex = 0; mapWidthIndex < mapWidth; mapWidthIndex++)
            {
                for (int mapHeightIndex = 0; mapHeightIndex < mapHeight; mapHeightIndex++)
                {
                    threatMap[mapHeightIndex, mapWidthIndex] = (logicMap[mapHeightIndex, mapWidthIndex].getThreatValue()); 
                }
            }
        }
    }
}
