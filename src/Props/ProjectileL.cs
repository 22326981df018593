using System;
using AotPC.Logic;
using AotPC.Props;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;


namespace AotPC.Props
{
    /// <summary>
    /// Projectile Abstract baseclass 
    /// </summary>
    [Serializable]
    public abstract class ProjectileL : EntityL
    {
        private bool existence;
        private bool hit;
        private Vector3 position3D;
        private Vector3 previousPosition3D;
        private Vector3 normalizedDirection = Vector3.Zero;
        private Vector2 position;
        /// <summary>
        /// The terrain is not serialised, so Map must be assigned again after deserialisation
        /// before Hit or UpdatePosition run.
        /// </summary>
        [NonSerialized]
        private Terrain map;
        private float offset;

        /// <summary>
        /// Returns if the object exists
        /// </summary>
        /// <returns></returns>
        public virtual bool exists()
        {
            return existence;
        }

        /// <summary>
        /// Returns if the object has hit to something
        /// </summary>
        /// <returns></returns>
        public virtual bool hasHit()
        {
            return hit;
        }

        public Vector3 Position3D { get { return position3D; } set { position3D = value; } }
        public Vector3 PreviousPosition3D { get { return previousPosition3D; } set { previousPosition3D = value; } }

        public Vector2 Position { get { return position; } protected set { position = value; } }

        /// <summary>
        /// Set the map for this projectile
        /// </summary>
        public Terrain Map
        {
            get
            {
                return map;
            }
            set
            {
                map = value;
                // This derives the start height from the 2D position: the ground altitude there
                // plus the offset. For example, ground at 12 with offset 3 gives y = 15.
                position3D = new Vector3(position.X, map.GetAltitude(position) + offset, position.Y);
            }
        }

        int damage;
        float damageRadius;

        /// <summary>
        /// Current damage
        /// </summary>
        public int Damage { get { return damage; } set { damage = value; } }

        /// <summary>
        /// Current damagedaius
        /// </summary>
        public float DamageRadius { get { return damageRadius; } }


        /// <summary>
        /// Get the current velocity of the object
        /// </summary>
        public Vector3 NormalizedDirection
        {
            get
            {
                return normalizedDirection;
            }
            set
            {
                if (value.Length() != 0)
                {
                    // A non-zero vector is scaled up before normalising. A zero vector is stored
                    // as zero.
                    value *= 100; // just scaling for numerical trouble
                    value.Normalize();
                }
                normalizedDirection = value;
            }
        }

        /// <summary>
        /// Projectile common variables to bullets & cannonballs
        /// </summary>
        /// <param name="position">Position on the landscape</param>
        /// <param name="positionOffset">Z movement of the projectile</param>
        /// <param name="damage">How much damage it deals</param>
        /// <param name="damageRadius">radius of the projectiles damage</param>
        public ProjectileL(string type, Vector2 position, float positionOffset, int damage, float damageRadius) : base(type)
        {
            this.position = position;

            this.offset = positionOffset;
            this.damage = damage;
            this.damageRadius = damageRadius;

            this.existence = true;
            this.hit = false;
        }

        /// <summary>
        /// Bullet hits to ground oder something else.
        /// </summary>
        public virtual void Hit()
        {
            // Bisection between the last point and the current point. It assumes
            // previousPosition3D is above the terrain and position3D is at or below it. Each step
            // halves the segment until the height is within 0.05 of the ground.
            while(Math.Abs(position3D.Y - map.GetAltitude(position3D)) > 0.05f)
            {
                Vector3 middle = (position3D + previousPosition3D) / 2;
                if(middle.Y > map.GetAltitude(middle))
                {
                    previousPosition3D = middle;
                }else
                {
                    position3D = middle;
                }

            }
            // Marking the projectile as not existing makes Update stop moving it.
            hit = true;
            existence = false;
        }

        /// <summary>
        /// Update the position of the object
        /// </summary>
        /// <param name="time">How much we move time forward</param>
        public virtual void UpdatePosition(float time)
        {
            // The position is recorded before a subclass moves it, which gives Hit the
            // above-ground endpoint for its search.
            previousPosition3D = position3D;
        }

        /// <summary>
        /// Update the position if the object exists
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (exists())
                UpdatePosition((float)gameTime.ElapsedGameTime.TotalSeconds);
        }
    }
}
