/*
 * Spawns HammerGuy enemies along the map border and raises the difficulty over time. Each
 * constructor scans the ring of tiles one step inside the border of the logic map. It records the
 * border tiles that those inner tiles can reach, when the inner tile also opens toward the
 * interior. Each Update call advances three timers in seconds. It spawns a batch when the spawn
 * interval has passed and the AI controls fewer enemies than the cap, and it shrinks the interval
 * and raises the cap on their own schedules. getMaxEnemies and getSpawnData expose the current
 * tuning in the layout the GameData constructor reads back.
 */
using AotPC.Enemies;
using AotPC.Logic.AIs;
using AotPC.Scenes;
using AotPC.Utils;
using AotPC.SoundManagement;
using AotPC.Interfaces;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System;
using AotPC.InputManagement;
using AotPC.Utils.SaveLoad;

namespace AotPC.Logic
{
    public class EnemySpawner
    {

        IAddRemoveEntity entityGraphics;
        EnemyAI enemyAi;
        List<Vector2> spawnPositions;
        MapTile[,] logicMap;
        Random random;

        /// <summary>
        /// Cap on the AI's enemy count, compared before each batch; it grows by 50 every
        /// timeBetweenIncreaseOfMaxEnemies seconds.
        /// </summary>
        int maxNumberOfEnemies;
        /// <summary>
        /// Seconds between batches; it shrinks by a factor of 0.8 every
        /// timeBetweenDecreaseOfSpawnTime seconds while it is above 0.2.
        /// </summary>
        float timeBetweenSpawns;
        float timeBetweenIncreaseOfMaxEnemies;
        float timeBetweenDecreaseOfSpawnTime;

        /// <summary>
        /// Size of the next batch: 1 by default, raised by Update whenever the score is a positive
        /// multiple of 15.
        /// </summary>
        int numberOfEnemies;

        /// <summary>
        /// Seconds accumulated since the matching event; each is set back to 0 when that event
        /// fires.
        /// </summary>
        float lastSpawnTime;
        float lastIncreaseOfMaxEnemies;
        float lastDecreaseOfSpawnTime;

        /// <summary>
        /// Starts with fixed tuning: a cap of 30, a batch every 2.5 s, a cap raise every 300 s and
        /// an interval cut every 180 s. The map must be filled in before this runs, because spawn
        /// points are computed from it here and nowhere else.
        /// </summary>
        public EnemySpawner(IAddRemoveEntity entityGraphics, EnemyAI ai, MapTile[,] logicMap)
        {
            this.entityGraphics = entityGraphics;
            this.enemyAi = ai;
            spawnPositions = new List<Vector2>();
            this.logicMap = logicMap;
            random = new Random();
            lastSpawnTime = 0;
            lastDecreaseOfSpawnTime = 0;
            lastIncreaseOfMaxEnemies = 0;

            this.maxNumberOfEnemies = 30;
            this.timeBetweenSpawns = 2.5f;
            this.timeBetweenIncreaseOfMaxEnemies = 300;
            this.timeBetweenDecreaseOfSpawnTime = 180;

            numberOfEnemies = 1;

            checkSpawnPositions();
        }

        /// <summary>
        /// Restores the tuning from GameData, reading SpawnData in the same order getSpawnData
        /// writes it; timers and batch size start fresh instead of being restored.
        /// </summary>
        public EnemySpawner(IAddRemoveEntity entityGraphics, EnemyAI enemyAi, MapTile[,] mapStruct, GameData gameData)
        {
            this.entityGraphics = entityGraphics;
            this.enemyAi = enemyAi;
            this.logicMap = mapStruct;
            random = new Random();
            spawnPositions = new List<Vector2>();
            lastSpawnTime = 0;
            lastDecreaseOfSpawnTime = 0;
            lastIncreaseOfMaxEnemies = 0;

            maxNumberOfEnemies = gameData.MaxEnemies;
            timeBetweenSpawns = gameData.SpawnData[0];
            timeBetweenIncreaseOfMaxEnemies = gameData.SpawnData[1];
            timeBetweenDecreaseOfSpawnTime = gameData.SpawnData[2];

            numberOfEnemies = 1;
            checkSpawnPositions();
        }

        public void Update(GameTime time)
        {
            // Each timer grows by the frame's ElapsedGameTime.Milliseconds in seconds, so 16 ms
            // adds 0.016.
            lastIncreaseOfMaxEnemies += time.ElapsedGameTime.Milliseconds / 1000f;
            lastSpawnTime += time.ElapsedGameTime.Milliseconds / 1000f;
            lastDecreaseOfSpawnTime += time.ElapsedGameTime.Milliseconds / 1000f;

            // This runs every frame, so the batch size stays raised for as long as the score sits
            // on the multiple; 45 points gives (45 / 15) * 10 = 30 enemies per batch.
            if (GameplayScene.Points % 15 == 0 && GameplayScene.Points > 0)
            {
                numberOfEnemies = (GameplayScene.Points / 15) * 10;
            }

            // The cap is compared once per batch, not per enemy, so a batch of 30 can go past it.
            if (lastSpawnTime >= timeBetweenSpawns && enemyAi.enemyCount() < maxNumberOfEnemies)
            {
                SpawnHammerGuy(InputProfileManager.CurrentProfile.Camera.Position);
                lastSpawnTime = 0;
                // Back to single spawns; the score check above sets it again next frame if the
                // score is unchanged.
                numberOfEnemies = 1;
            }
            
            if (lastDecreaseOfSpawnTime >= timeBetweenDecreaseOfSpawnTime)
            {
                // The 0.2 test comes before the cut, so the last cut lands below it: 2.5 drops to
                // about 0.215 after 11 cuts and about 0.172 after the 12th. After that, this timer
                // is never reset and no more cuts happen.
                if (timeBetweenSpawns > .2f)
                {
                    timeBetweenSpawns *= .8f;
                    lastDecreaseOfSpawnTime = 0;
                }
            }

            if (lastIncreaseOfMaxEnemies >= timeBetweenIncreaseOfMaxEnemies)
            {
                maxNumberOfEnemies += 50;
                lastIncreaseOfMaxEnemies = 0;
                // The gap between raises also shrinks by 0.8 while above 60 s: 300, 240, 192,
                // 153.6 and so on, down to about 50.3, the first value not above 60.
                if (timeBetweenIncreaseOfMaxEnemies > 60)
                {
                    timeBetweenIncreaseOfMaxEnemies *= .8f;
                }
            }

        }

        /// <summary>
        /// Every enemy in the batch gets its own random border position, goes to the AI as its
        /// logic part and to entityGraphics as a whole, and plays the first HammerGuy sound at its
        /// spot.
        /// </summary>
        private void SpawnHammerGuy(Vector3 cameraPosition)
        {
            for (int i = 0; i < numberOfEnemies; i++)
            {
                Vector2 spawnPosition = getSpawnPosition();
                Enemy hammerGuy = new HammerGuy(spawnPosition);
                enemyAi.addEnemyToControl(hammerGuy.getLogic());
                entityGraphics.AddEntity(hammerGuy);
                SoundManager.Play3DSoundEffect(GameplayScene.sfxLibrary.GetSounds("HammerGuy")[0], spawnPosition, GameConstants.MapSize);
            }
        }

        /// <summary>
        /// Tries up to six random spawn points and takes the first whose tile holds fewer than five
        /// enemies; if all six are crowded, the sixth pick is used anyway. Index 0 is read first,
        /// so the list must not be empty.
        /// </summary>
        private Vector2 getSpawnPosition()
        {
            Vector2 toBeReturned = spawnPositions[0];
            for (int i = 0; i < 6; i++)
            {
                toBeReturned = spawnPositions[random.Next(spawnPositions.Count)];

                if (tileNotTooFullOfEnemies(toBeReturned))
                {
                    break;
                }
            }
            return addNoise(toBeReturned);
        }

        /// <summary>
        /// Each call passes the three neighbour indices that point from an inner tile to the
        /// border: diagonal before, straight, then diagonal after.
        /// </summary>
        private void checkSpawnPositions()
        {
            // walking on the upper row
            checkRow(1, -1, 3, 2, 1);
            // walking on the lower row
            checkRow(GameConstants.LogicMapSize - 2, 1, 5, 6, 7);
            // walking on the left column
            checkColumn(1, -1, 3, 4, 5);
            // walking on the right column
            checkColumn(GameConstants.LogicMapSize - 2, 1, 1, 0, 7);
        }

        /// <summary>
        /// For each tile in this column that opens toward the centre, it adds each neighbour in
        /// column + direction (rows i - 1, i, i + 1) that the tile can reach. A neighbour is only
        /// added when the two tiles' threat values do not sum to zero.
        /// </summary>
        private void checkColumn(int columnTocheck, int direction, int checkDiagonalUp, int checkStraight, int checkDiagonalDown)
        {
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                if (CheckAccessibilityTowardCenterColumn(i, columnTocheck))
                {
                    if (logicMap[i, columnTocheck].AccessibleTileAtIndex(checkDiagonalUp) &&
                        logicMap[i, columnTocheck].getThreatValue() + logicMap[i - 1, columnTocheck + direction].getThreatValue() != 0)
                    {
                        addSpawnPosition(logicMap[i - 1, columnTocheck + direction].PositionOfCenter);
                    }
                    if (logicMap[i, columnTocheck].AccessibleTileAtIndex(checkStraight) &&
                        logicMap[i, columnTocheck].getThreatValue() + logicMap[i, columnTocheck + direction].getThreatValue() != 0)
                    {
                        addSpawnPosition(logicMap[i, columnTocheck + direction].PositionOfCenter);
                    }
                    if (logicMap[i, columnTocheck].AccessibleTileAtIndex(checkDiagonalDown) &&
                        logicMap[i, columnTocheck].getThreatValue() + logicMap[i + 1, columnTocheck + direction].getThreatValue() != 0)
                    {
                        addSpawnPosition(logicMap[i + 1, columnTocheck + direction].PositionOfCenter);
                    }
                }
            }
        }

        /// <summary>
        /// Row counterpart of checkColumn: the neighbours lie in row + direction, at columns i - 1,
        /// i and i + 1.
        /// </summary>
        private void checkRow(int rowTocheck, int direction, int checkDiagonalLeft, int checkStraight, int checkDiagonalRight)
        {
            for (int i = 0; i < GameConstants.LogicMapSize; i++)
            {
                if (CheckAccessibilityTowardCenterRow(i, rowTocheck))
                {
                    if (logicMap[rowTocheck, i].AccessibleTileAtIndex(checkDiagonalLeft) && 
                        logicMap[rowTocheck, i].getThreatValue() + logicMap[rowTocheck + direction, i - 1].getThreatValue() != 0)
                    {
                        addSpawnPosition(logicMap[rowTocheck + direction, i - 1].PositionOfCenter);
                    }
                    if (logicMap[rowTocheck, i].AccessibleTileAtIndex(checkStraight) &&
                        logicMap[rowTocheck, i].getThreatValue() + logicMap[rowTocheck + direction, i].getThreatValue() != 0)
                    {
                        addSpawnPosition(logicMap[rowTocheck + direction, i].PositionOfCenter);
                    }
                    if (logicMap[rowTocheck, i].AccessibleTileAtIndex(checkDiagonalRight) &&
                        logicMap[rowTocheck, i].getThreatValue() + logicMap[rowTocheck + direction, i + 1].getThreatValue() != 0)
                    {
                        addSpawnPosition(logicMap[rowTocheck + direction, i + 1].PositionOfCenter);
                    }
                }
            }
        }

        /// <summary>
        /// Corner tiles can be found by both a row scan and a column scan; the exact-equality
        /// Contains keeps a single copy.
        /// </summary>
        private void addSpawnPosition(Vector2 vector2)
        {
            if (!spawnPositions.Contains(vector2))
            {
                spawnPositions.Add(vector2);
            }
        }

        /// <summary>
        /// Verifies if there is any point of the start of the matrix pointing towards 
        /// the center of the given matrix column
        /// </summary>
        /// <param name="x"> the index of the matriz to be checked</param>
        /// <param name="column"> the column position</param>
        private bool CheckAccessibilityTowardCenterColumn(int x, int column)
        {
            // Column 1 is the left-side scan, so it asks for 1, 0 and 7, the indices the
            // right-side scan uses to reach column + 1, which is toward the interior. Any other
            // column asks for 3, 4 and 5, which reach column - 1.
            if (column == 1)
            {
                return logicMap[x, column].AccessibleTileAtIndex(1) ||
                        logicMap[x, column].AccessibleTileAtIndex(0) ||
                        logicMap[x, column].AccessibleTileAtIndex(7);
            }
            else
            {
                return logicMap[x, column].AccessibleTileAtIndex(3) ||
                        logicMap[x, column].AccessibleTileAtIndex(4) ||
                        logicMap[x, column].AccessibleTileAtIndex(5);
            }
        }

        /// <summary>
        /// Verifies if there is any point of the start of the matrix pointing towards
        /// the center of the given matrix
        /// </summary>
        /// <param name="x"> the index of the matriz to be verified</param>
        /// <param name="Row"> the row position</param>
        private bool CheckAccessibilityTowardCenterRow(int x, int Row)
        {
            // Row 1 asks for 5, 6 and 7, which the lower-row scan uses to reach row + 1; any other
            // row asks for 1, 2 and 3, which reach row - 1.
            if (Row == 1)
            {
                return logicMap[Row, x].AccessibleTileAtIndex(5) ||
                        logicMap[Row, x].AccessibleTileAtIndex(6) ||
                        logicMap[Row, x].AccessibleTileAtIndex(7);
            }
            else
            {
                return logicMap[Row, x].AccessibleTileAtIndex(1) ||
                        logicMap[Row, x].AccessibleTileAtIndex(2) ||
                        logicMap[Row, x].AccessibleTileAtIndex(3);
            }
        }

        /// <summary>
        /// Vector2 is a struct, so the stored spawn point stays unchanged and a jittered copy is
        /// returned.
        /// </summary>
        private Vector2 addNoise(Vector2 position)
        {
            position.X = putNoise(position.X);
            position.Y = putNoise(position.Y);
            return position;
        }

        private float putNoise(float p)
        {
            // Next gives an integer from -S/2 up to but not including S/2, where S is
            // ScaleFactorForMapTiles, and NextDouble scales it by [0, 1), so the jitter stays
            // under half of S.
            float noise = (float)(random.NextDouble() * random.Next(-GameConstants.ScaleFactorForMapTiles / 2, GameConstants.ScaleFactorForMapTiles / 2));

            // Clamps the result to the range -MapSize / 2 to MapSize / 2, so a point near the edge
            // can be pushed onto that bound but not past it.
            if (p + noise > GameConstants.MapSize / 2)
            {
                noise = GameConstants.MapSize / 2 - p;
            }
            if (p + noise < -GameConstants.MapSize / 2)
            {
                noise = -GameConstants.MapSize / 2 - p;
            }

            return p + noise;

        }

        private bool tileNotTooFullOfEnemies(Vector2 position)
        {
            Point pArray = CoordinatesConverter.WorldToMatrix(position);
            // A tile counts as full once it holds five or more enemies.
            return logicMap[pArray.X, pArray.Y].Enemies.Count < 5;
        }

        public int getMaxEnemies()
        {
            return maxNumberOfEnemies;
        }

        /// <summary>
        /// Index 0 holds the spawn interval, 1 the gap between cap raises and 2 the gap between
        /// interval cuts, the layout the GameData constructor reads.
        /// </summary>
        public float[] getSpawnData()
        {
            float[] result = new float[3];
            result[0] = timeBetweenSpawns;
            result[1] = timeBetweenIncreaseOfMaxEnemies;
            result[2] = timeBetweenDecreaseOfSpawnTime;
            return result;
        }
    }
}
