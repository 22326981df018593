/*
 * Converts between world positions on the ground plane and cells of the logic grid, using MapSize
 * and ScaleFactorForMapTiles from GameConstants. It also answers bounds checks against
 * LogicMapSize.
 */
namespace AotPC.Utils
{
    using System;

    using Microsoft.Xna.Framework;

    public static class CoordinatesConverter
    {
        public static Point WorldToMatrix(Vector2 worldCoordinate)
        {
            Point p = new Point((int)Math.Round(worldCoordinate.X), (int)Math.Round(worldCoordinate.Y));
            // For MapSize 256 and factor 4, integer division gives 63, and 63 / 252 = 0.25. World
            // x then maps as 0.25 * (x + 126), so world 0 becomes cell 31. Y is flipped, so larger
            // world y gives smaller rows.
            double scale = (double)(GameConstants.MapSize / GameConstants.ScaleFactorForMapTiles - 1) / (GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles);
            double logicalX = scale * (p.X + (GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles) / 2);
            double logicalY = -scale * (p.Y - (GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles) / 2);
            // Truncation and clamping keep every result inside 0..LogicMapSize-1, so out-of-map
            // positions fall on edge cells.
            p.X = checkBoundary((int)logicalX, GameConstants.LogicMapSize);
            p.Y = checkBoundary((int)logicalY, GameConstants.LogicMapSize);
            return p;
        }

        public static Point WorldToMatrix(Vector3 worldCoordinate)
        {
            // Uses X and Z, the horizontal plane, and ignores height.
            return WorldToMatrix(new Vector2(worldCoordinate.X, worldCoordinate.Z));
        }

        public static Vector2 MatrixToWorld(int x, int y)
        {
            Vector2 v = new Vector2(x, y);

            // Inverse mapping without clamping. The factor is computed with integer division,
            // giving 252 / 63 = 4 for MapSize 256. So cell x maps to 4*x - 126, and cell y maps to
            // -4*y + 126.
            v.X = (GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles) / (GameConstants.MapSize / GameConstants.ScaleFactorForMapTiles - 1) * v.X - (GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles) / 2;
            v.Y = -((GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles) / (GameConstants.MapSize / GameConstants.ScaleFactorForMapTiles - 1)) * v.Y + (GameConstants.MapSize - GameConstants.ScaleFactorForMapTiles) / 2;
            return v;
        }

        private static int checkBoundary(int value, int max)
        {
            if (value >= max)
            {
                value = max - 1;
            }

            if (value < 0)
            {
                value = 0;
            }

            return value;
        }

        public static bool isBothXandYwithinMapBoundaries(Point point)
        {
            return isWithinMapBoundaries(point.X) && isWithinMapBoundaries(point.Y);
        }

        public static bool isWithinMapBoundaries(int value)
        {
            return value >= 0 && value < GameConstants.LogicMapSize;
        }
    }
}
