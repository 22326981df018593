using System;
using Microsoft.Xna.Framework;
using AotPC.Interfaces;
using AotPC.Logic;
using AotPC.Props;
using AotPC.Utils;

namespace AotPC.Buildings
{
    /// <summary>
    /// Tower logic: health, a target within range shot at with arrows when reloaded, and the
    /// player's shot while the player controls the tower.
    /// </summary>
    [Serializable]
    public abstract class TowerL : EntityL, ITowerLogic
    {
        /// <summary>
        /// Height above the ground where the tower's arrows start.
        /// </summary>
        private const float arrowOffset = 4.5f;

        private Vector2 position;
        private int health;
        private bool alive;
        protected int maxDamage;
        private IAttackable target;
        private float reloadTimer;
        private bool playerControlled;

        public TowerL(string type, Vector2 position, int health, int maxDamage)
            : base(type)
        {
            this.position = position;
            this.health = health;
            this.maxDamage = maxDamage;
            alive = true;
        }

        public abstract ThreatValue[,] GetThreatMatrix();

        /// <summary>
        /// Range in logic tiles.
        /// </summary>
        public abstract int getRange();

        public Vector2 getPosition()
        {
            return position;
        }

        public bool isAlive()
        {
            return alive;
        }

        public void takeDamage(int amount)
        {
            health -= amount;
            if (health <= 0)
            {
                health = 0;
                alive = false;
            }
        }

        public void setTarget(IAttackable target)
        {
            this.target = target;
        }

        /// <summary>
        /// Drops a dead target or one that left the range (counted in logic tiles).
        /// </summary>
        public bool hasTarget()
        {
            if (target != null)
            {
                Point a = CoordinatesConverter.WorldToMatrix(position);
                Point b = CoordinatesConverter.WorldToMatrix(target.getPosition());
                if (!target.isAlive() || Math.Max(Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y)) > getRange())
                {
                    target = null;
                }
            }
            return target != null;
        }

        /// <summary>
        /// Shoots an arrow at the target each time the reload time (ms) has passed.
        /// </summary>
        public void attack(GameTime time)
        {
            reloadTimer += (float)time.ElapsedGameTime.TotalMilliseconds;
            if (target != null && reloadTimer >= GameConstants.TowerReload[GameConstants.Difficulty])
            {
                reloadTimer = 0;
                ProjectileManager.AddProjectile(new Arrow(position, arrowOffset, maxDamage, target));
            }
        }

        public void TogglePlayerControl()
        {
            playerControlled = !playerControlled;
        }

        public bool isControlledByPlayer()
        {
            return playerControlled;
        }

        /// <summary>
        /// The player's shot: a cannonball.
        /// </summary>
        public virtual void FireWeapon(float positionOffset, Vector3 direction, float power)
        {
            ProjectileManager.AddProjectile(new CannonBall(position, positionOffset, direction, power, maxDamage));
        }
    }
}
