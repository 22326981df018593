/*
 * Logic of a square tower with a range of 4 logic tiles and a 9 by 9 threat matrix built once per
 * tower; the player's shot is a PlayerArrow instead of the base cannonball.
 */
using System;
using Microsoft.Xna.Framework;
using AotPC.Logic;
using AotPC.Props;

namespace AotPC.Buildings
{
    /// <summary>
    /// Logic of the square tower; the player's shot is an arrow.
    /// </summary>
    [Serializable]
    public class Squaretower1L : TowerL
    {
        private const int range = 4;
        private ThreatValue[,] threatMatrix;

        public Squaretower1L(string type, Vector2 position)
            : base(type, position, GameConstants.baseHealthTowers[GameConstants.Difficulty], GameConstants.baseMaxDamageSquare[GameConstants.Difficulty])
        {
            // Threat falls off from 2 * range at the centre with the distance in tiles.
            threatMatrix = new ThreatValue[2 * range + 1, 2 * range + 1];
            for (int i = 0; i < threatMatrix.GetLength(0); i++)
            {
                for (int j = 0; j < threatMatrix.GetLength(1); j++)
                {
                    // Euclidean distance from the centre, cut to an integer: the corner (0,0)
                    // gives sqrt(32) ≈ 5.66, cut to 5, threat 3; the middle of an edge gives 4,
                    // threat 4; the centre keeps 8.
                    int distance = (int)Math.Sqrt((i - range) * (i - range) + (j - range) * (j - range));
                    threatMatrix[i, j] = new ThreatValue(2 * range - distance);
                }
            }
        }

        public override ThreatValue[,] GetThreatMatrix()
        {
            // Hands out the one array, so the IsAdded flags ThreatMap writes stay on this tower's
            // matrix.
            return threatMatrix;
        }

        public override int getRange()
        {
            return range;
        }

        public override void FireWeapon(float positionOffset, Vector3 direction, float power)
        {
            ProjectileManager.AddProjectile(new PlayerArrow(getPosition(), positionOffset, maxDamage, direction, power));
        }
    }
}
