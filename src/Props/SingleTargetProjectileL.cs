using System;
using AotPC.Interfaces;
using AotPC.Utils;
using Microsoft.Xna.Framework;
using AotPC.Graphics;
using AotPC.Logic;


namespace AotPC.Props
{
    /// <summary>
    /// Damage reaches the single target only through Hit, and only while the target is within
    /// DamageRadius.
    /// </summary>
    [Serializable]
    public abstract class SingleTargetProjectileL : ProjectileL
    {

        IAttackable target;
        float timer;
        bool existence;

        public override bool hasHit()
        {
            return false;
        }

        /// <summary>
        /// The constructor of this class. 
        /// </summary>
        /// <param name="type">The type of this object.</param>
        /// <param name="position">The position of this object.</param>
        /// <param name="damage">The damage of this projectile.</param>
        /// <param name="target">The target what the projectile is aiming at.</param>
        public SingleTargetProjectileL(string type, Vector2 position, float positionOffset, int damage, IAttackable target)
            : base(type, position, positionOffset, damage, .3f)
        {
            this.target = target;
            this.timer = GameConstants.TowerReload[GameConstants.Difficulty];
            this.existence = true;
        }

        /// <summary>
        /// This function will be called by the projectileAI. It will give false signal when it's exsitece is done.
        /// </summary>
        public override bool exists()
        {
            return existence;
        }

        /// <summary>
        /// This function calculates the direction we should fly towards and will update the normalizedDirection.
        /// </summary>
        public void setDirection()
        {
            if (target != null && target.isAlive())
            {
                // The aim point is 0.2 above the terrain at the target's 2D position, where 2D X
                // and Y become 3D X and Z.
                Vector3 targetPosition = new Vector3(target.getPosition().X, Map.GetAltitude(target.getPosition()) + 0.2f, target.getPosition().Y);
                this.NormalizedDirection = targetPosition - Position3D;
            }
            else
            {
                // Once the target is dead or missing it is dropped, and the previous direction is
                // kept, so the projectile carries on along its last heading.
                target = null;
                NormalizedDirection = NormalizedDirection;
            }
        }

        /// <summary>
        /// This function updates the position2D variable with the values of Position3D.
        /// </summary>
        protected void set2DPosition()
        {
            // 3D Z becomes 2D Y, matching the conversion in setDirection.
            this.Position = new Vector2(this.Position3D.X, this.Position3D.Z);

        }

        /// <summary>
        /// This function calculates the distance between the target and the projectile position.
        /// </summary>
        /// <returns>The distance float</returns>
        protected float distanceFromTarget()
        {
            if (target != null)
            {
                return Vector2.Distance(Position, target.getPosition());
            }
            else
            {
                // With no target the result is DamageRadius + 1, so the range check in Hit can
                // never pass.
                return this.DamageRadius + 1;
            }
        }

        /// <summary>
        /// This function is called if the projectile is colliding with its intended target.
        /// </summary>
        override public void Hit()
        {
            // The projectile stops existing whether or not damage lands. The target is cleared
            // afterwards, so a second Hit call deals nothing.
            existence = false;
            if (distanceFromTarget() < DamageRadius && target != null)
            {
                target.takeDamage(Damage);
            }
            target = null;
        }


    }

}
