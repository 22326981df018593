/*
 * Keeps a grid of MapTile cells that records the tower standing on each cell and the enemies on
 * it, so targets can be found by cell instead of by scanning every object. Towers are placed and
 * removed one per cell by world position. Update rebuilds all enemy lists from the enemy
 * collection, so enemy queries reflect the last Update call. Every lookup converts world positions
 * with CoordinatesConverter.WorldToMatrix, which clamps them into the grid. The grid field is
 * static, so all trackers share whichever map was passed last.
 */
namespace AotPC.Logic
{
    using System.Collections.Generic;

    using Microsoft.Xna.Framework;

    using global::AotPC.Interfaces;
    using global::AotPC.Utils;

    public class EntityTracker : IAttackableLocations
    {
        /// <summary>
        /// Static: constructing another EntityTracker replaces the map for every existing instance.
        /// </summary>
        private static MapTile[,] logicMap;

        public EntityTracker(MapTile[,] lMap)
        {
            logicMap = lMap;
        }

        /// <summary>
        /// Returns the tower on the entity's own cell. Failing that, it returns the first tower
        /// found among the up to eight neighbours that exist and are accessible from that cell,
        /// checked in index order 0 to 7. Returns null when none is found.
        /// </summary>
        public IAttackable getClosestStaticAttackableAtPosition(Vector2 positionOfEntity)
        {
            Point kartePosition = CoordinatesConverter.WorldToMatrix(positionOfEntity);
            MapTile actualMapTile = logicMap[kartePosition.X, kartePosition.Y];
            IAttackable toReturn = actualMapTile.Tower;

            if (toReturn == null)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (actualMapTile.MapTileAtIndex(i) != null && actualMapTile.AccessibleTileAtIndex(i))
                    {
                        toReturn = actualMapTile.MapTileAtIndex(i).Tower;
                        if (toReturn != null)
                        {
                            break;
                        }
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Returns false and changes nothing when the cell under the given position already holds a
        /// tower, so each cell holds at most one.
        /// </summary>
        public bool AddTower(IAttackable toBeAdded)
        {
            Point kartePosition = CoordinatesConverter.WorldToMatrix(toBeAdded.getPosition());

            if (logicMap[kartePosition.X, kartePosition.Y].Tower != null)
            {
                return false;
            }
            else
            {
                changeTower(toBeAdded, toBeAdded);
                return true;
            }
        }

        public void RemoveTower(IAttackable toBeRemoved)
        {
            // Clears the cell under the object's current position, whatever tower that cell holds
            // at the time.
            changeTower(toBeRemoved, null);
        }

        private void changeTower(IAttackable changed, IAttackable toBeChangedTo)
        {
            Point position = CoordinatesConverter.WorldToMatrix(changed.getPosition());
            logicMap[position.X, position.Y].Tower = toBeChangedTo;
        }

        /// <summary>
        /// Collects targets from the given cell and its up to eight neighbours, centre first.
        /// Towers are added only when Difficulty is above 1; enemies are always added. A caller
        /// must pass matrix coordinates that are already inside the grid.
        /// </summary>
        public LinkedList<IAttackable> GetEnemiesInRange(Point matrixCoordinates)
        {
            LinkedList<IAttackable> returnList = new LinkedList<IAttackable>();
            MapTile centerTile = logicMap[matrixCoordinates.X, matrixCoordinates.Y];
            if (GameConstants.Difficulty > 1 && centerTile.Tower != null)
            {
                returnList.AddLast(centerTile.Tower);
            }
            foreach (IAttackable attackable in centerTile.Enemies)
            {
                returnList.AddLast(attackable);
            }
            for (int i = 0; i < 8; i++)
            {
                if (centerTile.MapTileAtIndex(i) != null)
                {
                    if (GameConstants.Difficulty > 1 && centerTile.MapTileAtIndex(i).Tower != null)
                    {
                        returnList.AddLast(centerTile.MapTileAtIndex(i).Tower);
                    }
                    foreach (IAttackable attackable in centerTile.MapTileAtIndex(i).Enemies)
                    {
                        returnList.AddLast(attackable);
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Every cell's enemy list is emptied first, so an enemy that moved appears only on its new
        /// cell.
        /// </summary>
        public void Update(GameTime gameTime, LinkedList<IEnemyLogic> enemies)
        {
            for (int z = 0; z < GameConstants.LogicMapSize; ++z)
            {
                for (int x = 0; x < GameConstants.LogicMapSize; ++x)
                {
                    logicMap[z, x].ClearEnemyList();
                }
            }

            foreach (IAttackable enemy in enemies)
            {
                Point kartePosition = CoordinatesConverter.WorldToMatrix(enemy.getPosition());
                // Positions outside the map are clamped to edge cells by WorldToMatrix, so every
                // enemy lands on some cell.
                logicMap[kartePosition.X, kartePosition.Y].AddTarget(enemy);
            }

        }


        /// <summary>
        /// Searches outward in square rings and returns the first enemy found. It checks the
        /// entity's own cell first, then the rings at distances 1 to RangeTocheck. Example: from
        /// cell (5,5) at distance 1, it checks column x=6 for y 4..6, column x=4 for y 4..6, then
        /// cells (5,6) and (5,4). Returns null when nothing is within range, or at once after the
        /// centre check if RangeTocheck is below 1.
        /// </summary>
        public IAttackable getClosestDynamicAttackable(Vector2 PositionEntity, int RangeTocheck)
        {
            Point RealposEntity = CoordinatesConverter.WorldToMatrix(PositionEntity);
            int xLocGitter = RealposEntity.X;
            int yLocGitter = RealposEntity.Y;

            if (logicMap[xLocGitter, yLocGitter].Enemies.Count > 0)
            {
                // On a cell holding several enemies, the one added first in Update is returned.
                return logicMap[RealposEntity.X, RealposEntity.Y].Enemies.First.Value;
            }

            int distanz = 1;
            IAttackable found = null;


            while (System.Math.Abs(distanz) <= RangeTocheck)
            {
                found = CheckX(xLocGitter, yLocGitter, distanz, distanz);
                if (found != null)
                {
                    return found;
                }

                found = CheckX(xLocGitter, yLocGitter, -distanz, distanz);
                if (found != null)
                {
                    return found;
                }

                found = CheckY(xLocGitter, yLocGitter, distanz, distanz);
                if (found != null)
                {
                    return found;
                }

                found = CheckY(xLocGitter, yLocGitter, distanz, -distanz);
                if (found != null)
                {
                    return found;
                }
                ++distanz;
            }
            return found;
        }

        /// <summary>
        /// Scans the row y = startY + yOffset across x from startX - xOffset + 1 to startX +
        /// xOffset - 1, that is 2*xOffset - 1 cells. The corners are left out because CheckX has
        /// already covered them. Cells beyond the grid are skipped.
        /// </summary>
        private IAttackable CheckY(int startX, int startY, int xOffset, int yOffset)
        {
            int tempX = startX - (xOffset - 1);
            int tempY = startY + yOffset;

            if (!CoordinatesConverter.isWithinMapBoundaries(tempY))
            {
                return null;
            }

            for (int i = 0; i < (2 * xOffset) - 1; i++)
            {
                if (CoordinatesConverter.isWithinMapBoundaries(tempX + i) && logicMap[tempX + i, tempY].Enemies.Count > 0)
                {
                    return logicMap[tempX + i, tempY].Enemies.First.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the full column x = startX + xOffset across y from startY - yOffset to startY +
        /// yOffset, that is 2*yOffset + 1 cells. Returns null at once if that column lies outside
        /// the grid.
        /// </summary>
        private IAttackable CheckX(int startX, int startY, int xOffset, int yOffset)
        {
            int tempX = startX + xOffset;
            int tempY = startY - yOffset;

            if (!CoordinatesConverter.isWithinMapBoundaries(tempX))
            {
                return null;
            }

            for (int i = 0; i < (2 * yOffset) + 1; i++)
            {
                if (CoordinatesConverter.isWithinMapBoundaries(tempY + i) && logicMap[tempX, tempY + i].Enemies.Count > 0)
                {
                    return logicMap[tempX, tempY + i].Enemies.First.Value;
                }
            }
            return null;
        }
    }
}
