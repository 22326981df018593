using Microsoft.Xna.Framework;
using AotPC.Utils;

namespace AotPC.Logic
{
    /// <summary>
    /// Adds the towers' threat matrices to the logic tiles; enemies walk uphill in threat.
    /// </summary>
    public class ThreatMap
    {
        private MapTile[,] logicMap;

        public ThreatMap(MapTile[,] logicMap)
        {
            this.logicMap = logicMap;
        }

        /// <summary>
        /// The logic tile under a world position.
        /// </summary>
        public MapTile GetTile(Vector2 worldPosition)
        {
            Point p = CoordinatesConverter.WorldToMatrix(worldPosition);
            return logicMap[p.X, p.Y];
        }

        public void addThreat(ThreatValue[,] matrix, Vector2 worldPosition)
        {
            ChangeThreat(matrix, worldPosition, 1);
        }

        public void RemoveThreat(ThreatValue[,] matrix, Vector2 worldPosition)
        {
            ChangeThreat(matrix, worldPosition, -1);
        }

        /// <summary>
        /// The matrix centre lies on the tower's tile; entries outside the map are skipped.
        /// </summary>
        private void ChangeThreat(ThreatValue[,] matrix, Vector2 worldPosition, int sign)
        {
            Point centre = CoordinatesConverter.WorldToMatrix(worldPosition);
            int cx = matrix.GetLength(0) / 2;
            int cy = matrix.GetLength(1) / 2;
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                for (int j = 0; j < matrix.GetLength(1); j++)
                {
                    int x = centre.X + i - cx;
                    int y = centre.Y + j - cy;
                    if (x >= 0 && y >= 0 && x < logicMap.GetLength(0) && y < logicMap.GetLength(1))
                    {
                        logicMap[x, y].changeThreat(sign * matrix[i, j].Value);
                        matrix[i, j].IsAdded = sign > 0;
                    }
                }
            }
        }
    }
}
