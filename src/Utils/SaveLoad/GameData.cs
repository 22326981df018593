using System;
using System.Collections.Generic;
using AotPC.Interfaces;

namespace AotPC.Utils.SaveLoad
{
    /// <summary>
    /// Everything a saved battle needs to come back: its map, points and difficulty, the logic of
    /// its towers, enemies and projectiles, and the spawner's state.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public string HeightMap;
        public int Points;
        public int Difficulty;
        public int MaxEnemies;
        /// <summary>
        /// Spawn interval, cap-increase period and interval-decrease period.
        /// </summary>
        public float[] SpawnData;
        public LinkedList<ISaveLogic> Enemies;
        public LinkedList<ISaveLogic> Projectiles;
        /// <summary>
        /// The main tower comes first.
        /// </summary>
        public LinkedList<ISaveLogic> Buildings;
    }
}
