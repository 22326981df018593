/*
 * Logic for the main tower. Its threat footprint is a square grid one cell smaller than the logic
 * map on each side, with values that fall off with rounded-down distance from the centre cell. The
 * grid is built once in the constructor, so GameConstants.LogicMapSize must already be set, as
 * GenerateLogicalMap does. The same grid is handed out on every request.
 */
using System;
using AotPC.Utils;
using AotPC.Logic;
using Microsoft.Xna.Framework;
using AotPC.Interfaces;

namespace AotPC.Buildings
{
    [Serializable]
    public class MainTowerL : TowerL
    {
        ThreatValue[,] threatMatrix;

        public MainTowerL(string type, Vector2 position) :
            base(type, position, GameConstants.baseHealthTowers[GameConstants.Difficulty], GameConstants.baseMaxDamageMain[GameConstants.Difficulty])
        {
            CreateThreatMatrix();
        }


        private void CreateThreatMatrix()
        {
            this.threatMatrix = new ThreatValue[GameConstants.LogicMapSize - 1, GameConstants.LogicMapSize - 1];

            // Rounded-down half-diagonal plus one, doubled. For a 10x10 grid: sqrt(200)=14.14,
            // /2=7.07 becomes 7, +1=8, *2=16.
            int maxThreat = ((int)(Math.Sqrt(Math.Pow(threatMatrix.GetLength(0), 2) + Math.Pow(threatMatrix.GetLength(1), 2)) / 2) + 1) * 2;
            int centerX = threatMatrix.GetLength(0) / 2;
            int distance;

            for (int i = 0; i < threatMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < threatMatrix.GetLength(1); j++)
                {
                    // centerX serves both axes because the grid is square. In a 10x10 grid, cell
                    // (0,0) gets distance 7 and value 16-7=9.
                    distance = (int)Math.Sqrt(Math.Pow(i - centerX, 2) + Math.Pow(j - centerX, 2));
                    threatMatrix[i, j] = new ThreatValue(maxThreat - distance);
                }
            }
        }

        public override ThreatValue[,] GetThreatMatrix()
        {

            for (int i = 0; i < this.threatMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < this.threatMatrix.GetLength(1); j++)
                {
                    // IsAdded is cleared on every call because the returned array is this tower's
                    // own grid, not a copy.
                    this.threatMatrix[i, j].IsAdded = false;
                }
            }

            return this.threatMatrix;
        }

        /// <summary>
        /// Fixed radius, used by TowerAI when it searches for the closest target.
        /// </summary>
        public override int getRange()
        {
            return 5;
        }
    }
}
