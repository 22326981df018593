using System;
using Microsoft.Xna.Framework;
using AotPC.Utils;
using AotPC.Logic;

namespace AotPC.Props
{
    [Serializable]
    public class PlayerArrowL : ProjectileL
    {
        Vector3 velocity;
        bool isFlying;

        public bool IsFlying
        {
            get
            {
                return isFlying;
            }
            set
            {
                this.isFlying = value;
            }
        }

        /// <summary>
        /// The constructor of the PlayerArrowL.
        /// </summary>
        /// <param name="type">The type of this object.</param>
        /// <param name="position">The position of this object.</param>
        /// <param name="direction">The direction the arrow is shot in.</param>
        /// <param name="power">How much of the base damage the arrow deals.</param>
        public PlayerArrowL(string type, Vector2 position, float positionOffset, Vector3 direction, float power)
            : base(type, position, positionOffset, GameConstants.baseMaxDamageSquare[GameConstants.Difficulty], 1f)
        {
            // The speed is a fixed 1.5 per update in the given direction. A zero direction vector
            // normalizes to NaN.
            this.velocity = Vector3.Normalize(direction) * 1.5f;
            this.NormalizedDirection = velocity;
            // The damage is the base value times power, truncated. A base of 40 with power 0.75
            // gives 30, and power 0.01 gives 0.
            this.Damage = (int)(Damage * power);
            this.isFlying = true;
        }

        public override bool hasHit()
        {
            return false;
        }

        /// <summary>
        /// The arrow exists for as long as it is flagged as flying.
        /// </summary>
        public override bool exists()
        {
            return isFlying;
        }

        /// <summary>
        /// Moves the arrow along its velocity and hits when it reaches the ground.
        /// </summary>
        public override void UpdatePosition(float time)
        {
            base.UpdatePosition(time);
            // Each call moves the arrow one velocity step from PreviousPosition3D. The time value
            // only reaches the base.
            this.Position3D = PreviousPosition3D + velocity;
            // Reaching or passing the ground calls Hit. CheckIfUnderGround uses a strict below
            // test and only stops the flight.
            if (Position3D.Y <= Map.GetAltitude(Position3D))
            {
                base.Hit();
            }
        }

        /// <summary>
        /// Stops the arrow when it is below the ground.
        /// </summary>
        public void CheckIfUnderGround()
        {
            if (Position3D.Y < Map.GetAltitude(Position3D))
            {
                isFlying = false;
            }
        }
    }
}
