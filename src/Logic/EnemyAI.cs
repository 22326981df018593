/*
 * Runs every enemy once per frame: a living enemy with no target asks the tracker for a tower
 * where it stands, attacks when it has one and otherwise turns towards the neighbouring tile of
 * highest threat, then moves. Dead enemies leave the list and the tracker then gets the survivors.
 * The list is the one handed to the constructor, shared with whoever built it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using AotPC.Enemies;
using AotPC.Interfaces;
using AotPC.Scenes;

namespace AotPC.Logic
{
    /// <summary>
    /// Moves the enemies along the threat map, lets them attack towers next to them and drops the
    /// dead ones, counting a point for each one killed.
    /// </summary>
    public class EnemyAI
    {
        private ThreatMap threatMap;
        private EntityTracker tracker;
        private LinkedList<IEnemyLogic> enemies;

        public LinkedList<IEnemyLogic> EnemiesToControl { get { return enemies; } }

        public EnemyAI(ThreatMap threatMap, EntityTracker tracker, LinkedList<IEnemyLogic> enemies)
        {
            this.threatMap = threatMap;
            this.tracker = tracker;
            this.enemies = enemies;
        }

        public int enemyCount()
        {
            return enemies.Count;
        }

        public void addEnemyToControl(EnemyL enemy)
        {
            enemies.AddLast(enemy);
        }

        public void Update(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // next is read before the body so that removing the current node keeps the walk going.
            LinkedListNode<IEnemyLogic> node = enemies.First, next;
            while (node != null)
            {
                next = node.Next;
                // Every item must be an EnemyL, or the cast throws.
                EnemyL enemy = (EnemyL)node.Value;
                if (enemy.isAlive())
                {
                    if (!enemy.hasTarget())
                    {
                        // Whether this found a tower is judged by hasTarget again just below.
                        enemy.setTarget(tracker.getClosestStaticAttackableAtPosition(enemy.getPosition()));
                    }
                    if (enemy.hasTarget())
                    {
                        enemy.attackUpdate(gameTime);
                    }
                    else
                    {
                        MapTile tile = threatMap.GetTile(enemy.getPosition()).getHighestThreatNeighbour(enemy.getDirection());
                        // With no tile chosen, the enemy keeps its old direction.
                        if (tile != null)
                        {
                            enemy.setAndNormalizeDirection(tile.getDirectionTowardsTile(enemy.getPosition()));
                        }
                    }
                    // Moves whether it attacked or turned.
                    enemy.updatePosition(seconds);
                }
                if (!enemy.isAlive())
                {
                    // An enemy that walked off the map is gone but was not killed.
                    if (enemy.getHealthPercentage() <= 0)
                    {
                        GameplayScene.Points++;
                    }
                    enemies.Remove(node);
                }
                node = next;
            }
            // Runs after the removals, so the tracker never gets the enemies dropped this frame.
            tracker.Update(gameTime, enemies);
        }
    }
}
