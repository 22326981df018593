/*
 * Ties the game-logic parts together. The constructor builds the projectile manager and the enemy
 * and tower AIs on a shared threat map and entity tracker, and each tower or enemy added here goes
 * both to its AI and to entityGraphics. Update prunes dead towers from the local list, then steps
 * projectiles, towers, enemies and the spawner in that order. The spawner is created only by a
 * setupSpawner overload, so one of them has to run before Update. The Get methods hand out lists
 * for saving, and LoadEntities rebuilds entities from GameData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AotPC.Enemies;
using AotPC.Utils.SaveLoad;
using AotPC.Interfaces;
using AotPC.Entities;
using Microsoft.Xna.Framework;
using AotPC.Props;
using AotPC.Buildings;
using AotPC.InputManagement;
using AotPC.InputManagement.InputProfiles;
using AotPC.TerrainGeneration;
using AotPC.Logic.AIs;
using AotPC.SoundManagement;
using AotPC.Scenes;

namespace AotPC.Logic
{
    public class LogicHandle
    {
        private EnemyAI enemyAi;
        private AIs.TowerAI towerAi;
        private ProjectileManager projectileManager;
        private EnemySpawner spawner;
        private IAddRemoveEntity entityGraphics;
        /// <summary>
        /// Keeps towers in insertion order; the first one added is what GetMainTower returns and
        /// where GetNextTower's cycle starts.
        /// </summary>
        private LinkedList<Tower> towersOnMap;

        private Random random = new Random();

        public LogicHandle(Terrain map, IAddRemoveEntity entityGraphics, ThreatMap threatMap, EntityTracker locations)
        {
            this.entityGraphics = entityGraphics;
            projectileManager = new ProjectileManager(entityGraphics, map, locations);
            enemyAi = new EnemyAI(threatMap, locations, new LinkedList<IEnemyLogic>());
            towerAi = new AIs.TowerAI(threatMap, locations);
            towersOnMap = new LinkedList<Tower>();
        }

        public void SetupMainTower(Tower mainTower, InputProfileManager inputProfileManager)
        {
            // If the list is still empty and the tower AI accepts it, this tower becomes the head
            // that GetMainTower returns.
            AddTowerToMap(mainTower);

            // The cast expects the tower-camera slot to hold a TowerCameraInputProfile; that
            // profile then follows this tower.
            TowerCameraInputProfile profile = (TowerCameraInputProfile)inputProfileManager.Profiles[Profile.TOWER_CAMERA_PROFILE];
            profile.Tower = mainTower;

        }

        public void setupSpawner(MapTile[,] lmapStruct)
        {
            spawner = new EnemySpawner(entityGraphics, enemyAi, lmapStruct);
        }

        public void setupSpawner(MapTile[,] mapStruct, GameData gameData)
        {
            spawner = new EnemySpawner(entityGraphics, enemyAi, mapStruct, gameData);
        }

        public bool AddTowerToMap(Tower tower)
        {

            // Graphics and the local list take the tower only when the tower AI accepts its logic,
            // so a refused tower is neither drawn nor listed.
            if (towerAi.AddTower(tower.BuildingLogic))
            {
                entityGraphics.AddEntity(tower);
                towersOnMap.AddLast(tower);
                return true;
            }
            return false;
        }

        public void ShowTowerGraphics(Building tower)
        {
            entityGraphics.AddEntity(tower);
        }

        public void HideTowerGraphics(Building tower)
        {
            entityGraphics.RemoveEntity(tower);
        }

        public void Update(GameTime gameTime)
        {
            // A random GameMusic track starts only when nothing is playing and more than 20
            // enemies are controlled, e.g. at 21 but not at 20.
            if (!SoundManager.IsSongPlaying() && enemyAi.enemyCount() > 20)
            {
                SoundManager.PlaySong(GameplayScene.soundTrackLibrary.GetSounds("GameMusic") [random.Next(GameplayScene.soundTrackLibrary.GetSounds("GameMusic").Count)]);

            }


            CheckTowersOnMap();

            projectileManager.Update(gameTime);
            towerAi.Update(gameTime);
            enemyAi.Update(gameTime);
            spawner.Update(gameTime);
        }

        private void CheckTowersOnMap()
        {
            LinkedListNode<Tower> currentNode;
            LinkedListNode<Tower> nextNode;

            currentNode = towersOnMap.First;
            while (currentNode != null)
            {
                // Next is read before Remove, because a removed node no longer links to the rest
                // of the list.
                nextNode = currentNode.Next;
                // Only towersOnMap is pruned here; graphics and the tower AI are not touched.
                if (currentNode.Value.BuildingLogic.isAlive() == false)
                {
                    towersOnMap.Remove(currentNode);
                }
                currentNode = nextNode;
            }
        }

        public void SpawnGuyAtCameraPosition()
        {
            Vector3 cameraPosition = InputProfileManager.CurrentProfile.Camera.Position;
            Vector2 position = new Vector2(cameraPosition.X, cameraPosition.Z);
            Enemy hammerGuy = new HammerGuy(position);
            enemyAi.addEnemyToControl(hammerGuy.getLogic());
            entityGraphics.AddEntity(hammerGuy);
        }

        public LinkedList<ISaveLogic> GetEnemies()
        {
            return new LinkedList<ISaveLogic>(enemyAi.EnemiesToControl);
        }

        public LinkedList<ISaveLogic> GetBuildings()
        {
            // Player control is switched off on every tower before the snapshot, so saved towers
            // are not player-controlled; this also changes the live towers.
            foreach (TowerL tower in towerAi.Towers)
            {

                if (tower.isControlledByPlayer())
                {
                    tower.TogglePlayerControl();
                }
            }
            return new LinkedList<ISaveLogic>(towerAi.Towers);
        }

        public LinkedList<ISaveLogic> GetProjectiles()
        {
            return projectileManager.GetProjectiles();
        }

        public float[] getSpawnData()
        {
            return spawner.getSpawnData();
        }

        public int getMaxEnemies()
        {
            return spawner.getMaxEnemies();
        }

        public void LoadEntities(GameData gameData)
        {
            LoadEnemies(gameData);
            LoadProjectiles(gameData);
            // Towers go through AddTowerToMap, so any the tower AI refuses are dropped from the
            // loaded game.
            LoadTowers(gameData);
        }

        private void LoadEnemies(GameData gameData)
        {
            Enemy enemyToAdd;
            foreach (var enemyLogic in gameData.Enemies)
            {
                enemyToAdd = (Enemy)EntityCreator.CreateEntity(enemyLogic);
                enemyAi.addEnemyToControl(enemyToAdd.getLogic());
                entityGraphics.AddEntity(enemyToAdd);
            }
        }

        private void LoadProjectiles(GameData gameData)
        {
            Projectile projToAdd;
            foreach (var projectile in gameData.Projectiles)
            {
                projToAdd = (Projectile)EntityCreator.CreateEntity(projectile);
                ProjectileManager.AddProjectile(projToAdd);
            }
        }

        private void LoadTowers(GameData gameData)
        {
            Tower towerToAdd;
            foreach (var tower in gameData.Buildings)
            {
                towerToAdd = (Tower)EntityCreator.CreateEntity(tower);

                AddTowerToMap(towerToAdd);
            }
        }

        public Tower GetMainTower()
        {
            // Throws when no tower has been added, since First is then null.
            return towersOnMap.First.Value;
        }

        public Tower GetNextTower(Tower currentTower)
        {
            // currentTower must be in the list, as Find returns null otherwise; after the last
            // tower the cycle wraps to the first.
            if (towersOnMap.Find(currentTower).Next != null)
            {
                return towersOnMap.Find(currentTower).Next.Value;
            }
            return towersOnMap.First.Value;
        }
    }
}
