using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using AotPC.Interfaces;

namespace AotPC.Logic
{
    /// <summary>
    /// A terrain cell holding a tower slot, the enemies on it and a threat value. It links to 8
    /// neighbours by direction index.
    /// </summary>
    public class MapTile
    {
        private IAttackable tower;
        private Boolean buildable;
        /// <summary>
        /// The enemy list comes from the caller and may be shared, so ClearEnemyList clears it for
        /// everyone holding it.
        /// </summary>
        private LinkedList<IAttackable> enemies;
        private int threatValue;

        public IAttackable Tower
        {
            get { return tower; }
            set { tower = value; }
        }

        public Boolean Buildable
        {
            get { return buildable; }
            set { buildable = value; }
        }

        public LinkedList<IAttackable> Enemies
        {
            get { return enemies; }
        }

        public Vector2 PositionOfCenter
        {
            get { return positionOfCenter; }
        }

        private MapTile[] mapTiles = new MapTile[8];

        public MapTile MapTileAtIndex(Int32 index)
        {
            // Out-of-range directions return null instead of throwing, unlike SetAccessibility.
            if (index >= 0 && index <= 7)
            {
                return mapTiles[index];
            }
            return null;
        }

        public void SetMapTile(Int32 i, MapTile tileToSet)
        {
            // No range check here, so an index outside 0 to 7 throws IndexOutOfRange.
            mapTiles[i] = tileToSet;
        }

        bool[] accessibleTiles = new bool[8];

        public bool AccessibleTileAtIndex(Int32 index)
        {
            if (index >= 0 && index <= 7)
                return accessibleTiles[index];
            return false;
        }

        public void SetAccessibility(Int32 index, Boolean value)
        {
            if (index >= 0 && index <= 7)
            {
                accessibleTiles[index] = value;
            }
            else
            {
                throw new ArgumentException("Index: " + index + " not a direction!");
            }
        }

        Vector2 positionOfCenter;

        public MapTile(Vector2 position, LinkedList<IAttackable> listToUseForEnemies)
        {
            positionOfCenter = position;
            enemies = listToUseForEnemies;
            threatValue = 0;

            for (int i = 0; i < accessibleTiles.GetLength(0); i++)
            {
                accessibleTiles[i] = false;
            }

        }

        public void AddTarget(IAttackable toBeAdded)
        {
            enemies.AddLast(toBeAdded);


        }

        public void ClearEnemyList()
        {
            enemies.Clear();

        }

        public int getThreatValue()
        {
            return threatValue;
        }

        public void changeThreat(int toAdd)
        {

            // Threat accumulates without limits, and a negative toAdd lowers it.
            threatValue += toAdd;
        }

        public Vector2 getDirectionTowardsTile(Vector2 positionNow)
        {
            return Vector2.Subtract(positionOfCenter, positionNow);
        }

        public float getDistanceFromTile(Vector2 currentPosition)
        {
            return Vector2.Distance(positionOfCenter, currentPosition);
        }

        /// <summary>
        /// Starts from the tile in the heading direction. A neighbour only replaces it with
        /// strictly higher threat, so on a tie the heading tile wins, and otherwise the lowest
        /// index wins. Returns null if no neighbour is accessible.
        /// </summary>
        public MapTile getHighestThreatNeighbour(Vector2 currentDirection)
        {
            MapTile toReturn = null;

            //next 3 lines only serves the purpose of selecting the currentMaintile, i.e.
            //the tile which is in direction of where our enemy is "heading" and also select it
            //as current return value

            int mainDir = countMainDirection(currentDirection);
            // Only the accessibility flag is checked here, so an accessible heading with no linked
            // tile yields null until the loop below picks another tile.
            if (accessibleTiles[mainDir])
            {
                toReturn = mapTiles[mainDir];
            }

            //this part check all neighboring tiles and return the one with the highest threat value
            for (int i = 0; i < mapTiles.Length; i++)
            {
                if (mapTiles[i] != null && accessibleTiles[i])
                {
                    if (toReturn == null)
                    {
                        toReturn = mapTiles[i];
                    }
                    else if (mapTiles[i].getThreatValue() > toReturn.getThreatValue())
                    {
                        toReturn = mapTiles[i];
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// The directions expect a unit vector. East and West need |X| ≥ cos(pi/8) ≈ 0.924, North
        /// and South need |Y| ≥ cos(pi/8), and the rest are the diagonals. For example, (0.6, 0.8)
        /// returns 5, and (0.2, 0.98) returns 4. The index is the neighbour slot in that direction
        /// (east is world +X, north world +Y).
        /// </summary>
        private int countMainDirection(Vector2 currentDirection)
        {
            double cos22 = Math.Cos(Math.PI / 8);

            if (currentDirection.X >= cos22)
            {//if East(Right)
                return 6;
            }
            else if (currentDirection.X <= -cos22)
            {//West(Left)
                return 2;
            }
            else if (currentDirection.Y >= cos22)
            {//North(Up)
                return 4;
            }
            else if (currentDirection.Y <= -cos22)
            {//South(Down)
                return 0;
            }
            else if (currentDirection.X > 0 && currentDirection.Y > 0)
            {//NE
                return 5;
            }
            else if (currentDirection.X < 0 && currentDirection.Y > 0)
            {//NW
                return 3;
            }
            else if (currentDirection.X < 0 && currentDirection.Y < 0)
            {//SW
                return 1;
            }
            else
            {//SE
                return 7;
            }
        }
    }
}
