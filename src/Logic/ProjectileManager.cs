/*
 * Runs the projectiles of a battle. Any code queues a projectile through the static AddProjectile,
 * and Update moves the queue into the live list, gives each projectile the terrain and a graphics
 * entry, advances it, tests player arrows for hits and turns every hit into an explosion that
 * damages the enemies near it. Finished projectiles and explosions leave their lists, and
 * GetProjectiles collects what is still in flight for saving.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using AotPC.Entities.Props;
using AotPC.Interfaces;
using AotPC.Props;
using AotPC.TerrainGeneration;
using AotPC.Utils;

namespace AotPC.Logic
{
    /// <summary>
    /// Moves the projectiles, turns a cannonball that hit into an explosion that damages the
    /// enemies around it, and drops finished projectiles.
    /// </summary>
    public class ProjectileManager
    {
        /// <summary>
        /// Projectiles handed in since the last update; static so towers can add without a
        /// reference. A new manager empties it.
        /// </summary>
        private static LinkedList<Projectile> newProjectiles = new LinkedList<Projectile>();

        private LinkedList<Projectile> projectiles = new LinkedList<Projectile>();
        private LinkedList<Explosion> explosions = new LinkedList<Explosion>();
        private IAddRemoveEntity graphics;
        private Terrain map;
        private EntityTracker tracker;

        /// <summary>
        /// Projectiles queued before this manager is built are discarded, because the shared queue
        /// is emptied here.
        /// </summary>
        public ProjectileManager(IAddRemoveEntity graphics, Terrain map, EntityTracker tracker)
        {
            this.graphics = graphics;
            this.map = map;
            this.tracker = tracker;
            newProjectiles.Clear();
        }

        public static void AddProjectile(Projectile projectile)
        {
            newProjectiles.AddLast(projectile);
        }

        public void Update(GameTime gameTime)
        {
            foreach (Projectile p in newProjectiles)
            {
                // Setting the map puts a projectile at its start; a loaded one keeps its saved point.
                Vector3 savedPosition = p.ProjectileLogic.Position3D;
                p.AddMap(map);
                // A saved position of exactly Vector3.Zero looks like a new projectile, so it
                // keeps its start point.
                if (savedPosition != Vector3.Zero)
                {
                    p.ProjectileLogic.Position3D = savedPosition;
                }
                graphics.AddEntity(p);
                projectiles.AddLast(p);
            }
            // The queue is cleared after the loop, because a foreach cannot change the list it
            // walks.
            newProjectiles.Clear();

            LinkedListNode<Projectile> node = projectiles.First, next;
            while (node != null)
            {
                // next is saved first so the current node can be removed.
                next = node.Next;
                Projectile p = node.Value;
                if (p.exists())
                {
                    p.Update(gameTime);
                    // Only player arrows are hit-tested here; other projectiles report hits
                    // through their own logic's hasHit.
                    if (p.ProjectileLogic is PlayerArrowL)
                    {
                        ArrowHit((PlayerArrowL)p.ProjectileLogic);
                    }
                }
                // A projectile that hit explodes once, because the next check removes it in the
                // same pass.
                if (p.ProjectileLogic.hasHit())
                {
                    Explode(p.ProjectileLogic);
                }
                if (p.ProjectileLogic.hasHit() || !p.exists())
                {
                    projectiles.Remove(node);
                }
                node = next;
            }

            LinkedListNode<Explosion> e = explosions.First, nextE;
            while (e != null)
            {
                nextE = e.Next;
                // Explosions made this frame are updated in the same call.
                e.Value.Update(gameTime);
                if (!e.Value.exists())
                {
                    explosions.Remove(e);
                }
                e = nextE;
            }
        }

        private void Explode(ProjectileL logic)
        {
            Explosion explosion = new Explosion(logic.Position3D);
            graphics.AddEntity(explosion);
            explosions.AddLast(explosion);

            // The height is dropped: world X and Z become the 2D map point that enemy positions
            // use.
            Vector2 hit = new Vector2(logic.Position3D.X, logic.Position3D.Z);
            // Candidates come from the tracker by the hit's logic tile; each living one within
            // DamageRadius takes the full Damage once.
            foreach (IAttackable a in tracker.GetEnemiesInRange(CoordinatesConverter.WorldToMatrix(hit)))
            {
                if (a.isAlive() && Vector2.Distance(hit, a.getPosition()) <= logic.DamageRadius)
                {
                    a.takeDamage(logic.Damage);
                }
            }
        }

        /// <summary>
        /// A player's arrow stops on the ground, or in the first enemy within its damage radius,
        /// which takes its damage.
        /// </summary>
        private void ArrowHit(PlayerArrowL arrow)
        {
            Vector3 position = arrow.Position3D;
            float altitude = map.GetAltitude(position);
            // Within 0.05 above the terrain counts as landed.
            if (position.Y <= altitude + 0.05f)
            {
                arrow.IsFlying = false;
                return;
            }
            Vector2 point = new Vector2(position.X, position.Z);
            foreach (IAttackable a in tracker.GetEnemiesInRange(CoordinatesConverter.WorldToMatrix(point)))
            {
                // A hit needs the arrow less than 2 units above the ground and within DamageRadius
                // in the plane; for example, at 1.5 above the ground and 0.3 from an enemy, with a
                // radius of 0.5, it hits.
                if (a.isAlive() && position.Y - altitude < 2 && Vector2.Distance(point, a.getPosition()) <= arrow.DamageRadius)
                {
                    a.takeDamage(arrow.Damage);
                    arrow.IsFlying = false;
                    return;
                }
            }
        }

        /// <summary>
        /// The logic of the projectiles still flying, for the save game.
        /// </summary>
        public LinkedList<ISaveLogic> GetProjectiles()
        {
            LinkedList<ISaveLogic> list = new LinkedList<ISaveLogic>();
            // Queued projectiles are saved as they are; live ones only while they still exist.
            foreach (Projectile p in newProjectiles)
            {
                list.AddLast(p.ProjectileLogic);
            }
            foreach (Projectile p in projectiles)
            {
                if (p.exists())
                {
                    list.AddLast(p.ProjectileLogic);
                }
            }
            return list;
        }
    }
}
