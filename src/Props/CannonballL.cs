using System;
using AotPC.Props;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;

namespace AotPC.Props
{
    /// <summary>
    /// Class contains logic how cannonballs (arc shots) fly
    /// from one point to another and how much damage they deal
    /// </summary>
    [Serializable]
    public class CannonballL : ProjectileL
    {
        Vector3 startVelocity;
        float t;
        
        /// <summary>
        /// Constructor for cannonballs (arc shots)
        /// </summary>
        /// <param name="position">Position on the landscape.</param>
        /// <param name="positionOffset">How much over/under this projectile should be in the 3D landscape. 
        ///                                                   Also the point where the shoot start e.g. gun-tip</param>
        /// <param name="direction">Direction its flying to</param>
        /// <param name="damage">How much damage it deals</param>
        /// <param name="power">Power of the shoot</param>
        public CannonballL(string type, Vector2 position, float positionOffset, Vector3 direction, int damage, float power)
            : base (type, position, positionOffset, damage, GameConstants.baseDamageRadiusCannonBall[GameConstants.Difficulty])
        {
            // Only the direction of the vector matters. Power alone sets the launch speed.
            startVelocity = Vector3.Normalize(direction) * power;
            t = 0;
        }

        /// <summary>
        /// Updates the position of the cannonball
        /// </summary>
        /// <param name="time">How much we move time forward</param>
        public override void UpdatePosition(float time)
        {
            base.UpdatePosition(time);
            // Each frame adds the ballistic displacement for the elapsed flight time t. Because t
            // is still 0 on the first frame, the ball does not move on that frame.
            Position3D += new Vector3(
                    startVelocity.X * t,
                    startVelocity.Y * t - 0.5f * GameConstants.gravity * t * t,
                    startVelocity.Z * t);
            // This is the direction of travel after gravity has acted for the flight time up to
            // the end of this step. Only the normalised direction is kept.
            NormalizedDirection = startVelocity - new Vector3(0, GameConstants.gravity * (t + time), 0);

            // Falling to or below the ground triggers the bisection in Hit, which pulls the
            // position back onto the surface.
            if (Position3D.Y <= Map.GetAltitude(Position3D)) //Makes the bullets stop when they hit a mountainside
            {
                Hit();
            }

            // t advances after the move, so each frame uses the flight time from before this step.
            t += time; //increment
        }
    }
}
