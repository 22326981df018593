using System;
using System.Linq;
using Microsoft.Xna.Framework;
using AotPC.Interfaces;
using AotPC.Scenes;
using AotPC.SoundManagement;
using AotPC.Logic;

namespace AotPC.Enemies
{
    [Serializable()]
    public abstract class EnemyL : EntityL,IEnemyLogic, IAttackable, ISaveLogic
    {
        private readonly int maxHealth;
        private int health;
        private bool exists;
        private IAttackable target;
        private float speed;
        public Vector2 normalizedDirection;
        private float rotation;
        private float lastAttackTime;
        private float reloadTime;
        private Vector2 position;

        /// <summary>
        /// Normalizes all different speeds of the enemy because some move faster towards the target
        /// </summary>
        public abstract void normalizeSpeed();
        /// <summary>
        /// Whether this enemy is in panic mode. This depends on each one enemy individually.
        /// </summary>
        public abstract bool isInPanic();
        /// <summary>
        /// Calculates the damage that this enemy does.
        /// </summary>
        public abstract int calculateDamage();
        /// <summary>
        /// Updates a certain enemy if it's in Panic mode.
        /// </summary>
        public abstract void panicUpdate();
        /// <summary>
        /// Updates the attack component for a certain enemy.
        /// </summary>
        public abstract void attackUpdate(GameTime time);

        /// <summary>
        /// Returns the rotation of the enemy in radians based on the direction.
        /// </summary>
        /// <returns>the rotation of the enemy in radians based on the direction</returns>
        public float getRotation()
        {
            return rotation;
        }

        /// <summary>
        /// Returns the position of the enemy
        /// </summary>
        /// <returns>the position of the enemy</returns>
        public Vector2 getPosition()
        {
            return position;
        }

        /// <summary>
        /// Sets the speed of the enemy
        /// </summary>
        /// <param name="speed">the new speed of the enemy</param>
        public void setSpeed(float speed)
        {
            this.speed = speed;
        }

        /// <summary>
        /// Returns the current speed of the enemy
        /// </summary>
        /// <returns>the speed of the enemy</returns>
        public float getSpeed()
        {
            return speed;
        }

        /// <summary>
        /// Returns the distance of the enemy from his target
        /// </summary>
        /// <returns>the distance from the enemy to its target</returns>
        public float getDistanceFromTarget()
        {
            // Callers must set a target first; without one this throws instead of returning a
            // distance.
            if (target == null) {
                throw new InvalidOperationException("No target set");
            }
            Vector2 targetPos = target.getPosition();
            return Vector2.Distance(position, targetPos);
        }

        /// <summary>
        /// Makes the the given enemy attack (in fight range).
        /// </summary>
        public void attack(GameTime time)
        {
            // Adds the milliseconds elapsed this frame, so reloadTime is in milliseconds. At 16 ms
            // per frame and a reloadTime of 1000, a hit lands about every 63 frames.
            lastAttackTime += time.ElapsedGameTime.Milliseconds;
            if(lastAttackTime>=reloadTime)
            {
                // Reset to zero, so time past the threshold is dropped rather than carried over.
                // Assumes a target is set.
                lastAttackTime = 0;
                target.takeDamage(calculateDamage());
            }
        }

        /// <summary>
        /// Returns the health in percent of how much is left of the given enemy.
        /// </summary>
        public float getHealthPercentage()
        {
            // Percentage from 0 to 100. For example, 30 of 120 health gives 25.
            return (float)health / maxHealth * 100;
        }

        /// <summary>
        /// Sets a new direction for a enemy
        /// </summary>
        /// <param name="newDirection">the new direction as a vector</param>
        public void setAndNormalizeDirection(Vector2 newDirection)
        {
            // A zero vector is stored unchanged; acos of 0 then gives a rotation of π/2.
            if (newDirection.Length() != 0)
            {
                //scale the direction so the normalisation works well
                newDirection = newDirection * 100;
                newDirection.Normalize();
            }
            normalizedDirection = newDirection;
            // Acos gives only 0 to π. A positive Y is mirrored into π to 2π, so (0, 1) gives 3π/2
            // and (0, -1) gives π/2.
            rotation = (float)Math.Acos(Vector2.Dot(normalizedDirection, Vector2.UnitX));
            if (normalizedDirection.Y > 0)
            {
                rotation = (float)(2.0*Math.PI - rotation);
            }
        }

        /// <summary>
        /// Returns the normalized direction of the enemy
        /// </summary>
        /// <returns>the normalized direction</returns>
        public Vector2 getDirection()
        {
            return normalizedDirection;
        }

        public EnemyL(string type,Vector2 position, Vector2 direction, int health, float speed, float reloadTime)
            : base(type)
        {
           
            this.position = position;
            normalizedDirection = direction;
            maxHealth = health;
            exists = true;
            this.health = health;
            this.speed = speed;
            target = null;
            this.reloadTime = reloadTime;
        }

        /// <summary>
        /// Makes the enemy receive damage.
        /// </summary>
        public virtual void takeDamage(int amount)
        {
            // Health is clamped at zero. The death sound plays on every hit while health is at or
            // below zero.
            health -= amount;
            if (health <= 0)
            {
                health = 0;
                exists = false;
                SoundManager.Play3DSoundEffect(GameplayScene.sfxLibrary.GetSounds("Death")[new Random().Next(GameplayScene.sfxLibrary.GetSounds("Death").Count)], position, GameConstants.MapSize);
            }
        }

        /// <summary>
        /// Whether the given enemy is alive or dead.
        /// </summary>
        public bool isAlive()
        {
            return exists;
        }

        /// <summary>
        /// Sets a new target for the enemy. (A new building for example)
        /// </summary>
        public void setTarget(IAttackable target)
        {
            this.target = target;
        }

        /// <summary>
        /// Whether the given enemy already has a target.
        /// </summary>
        public bool hasTarget()
        {
            // This check has a side effect: a dead target is dropped and normalizeSpeed is called,
            // so it is not a pure query.
            if (target != null && !target.isAlive())//remove target if it is dead
            {
                target = null;
                normalizeSpeed();//enemy moves faster now
            }

            return target != null;
        }

        /// <summary>
        /// Sets the direction of the enemy. 
        /// </summary>
        public void setDirectionTowardTarget()
        {
            if (!hasTarget())
            {
                return;
            }
            // The raw target offset; its length is discarded by normalising.
            Vector2 direction = -position + target.getPosition();
            setAndNormalizeDirection(direction);
        }

        /// <summary>
        /// Updates the position of the given enemy
        /// </summary>
        public void updatePosition(float timeDelta)
        {

            if (exists)
            {
                position.X = position.X + normalizedDirection.X * speed * timeDelta;
                position.Y = position.Y + normalizedDirection.Y * speed * timeDelta;
                // Crossing the half-map boundary marks the enemy as gone, with no damage taken and
                // no death sound.
                if (position.X > GameConstants.MapSize/2 || position.X < -GameConstants.MapSize/2 || position.Y > GameConstants.MapSize/2 || position.Y < -GameConstants.MapSize/2)
                {
                    exists = false;
                }
            }
        }
    }
}
