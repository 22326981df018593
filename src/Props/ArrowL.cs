using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Interfaces;
using AotPC.SoundManagement;
using AotPC.Scenes;

namespace AotPC.Props
{
    /// <summary>
    /// Logic half of an arrow; Arrow pairs it with its drawable.
    /// </summary>
    [Serializable]
    public class ArrowL : SingleTargetProjectileL
    {
        float speed;

        /// <summary>
        /// Create new Arrow.
        /// </summary>
        /// <param name="type">Type of arrow.</param>
        /// <param name="position">Position where arrow starts.</param>
        /// <param name="positionOffset">Position offset.</param>
        /// <param name="damage">Damage of arrow.</param>
        /// <param name="target">Target of arrow.</param>
        public ArrowL(string type, Vector2 position, float positionOffset, int damage, IAttackable target)
            : base(type, position, positionOffset, damage, target)
        {
            // Speed is the distance per update that covers the start-to-target gap in a fifth of
            // the tower reload value. Example: distance 10 and reload 2 give 25.
            speed = (Vector2.Distance(position, target.getPosition()) / GameConstants.TowerReload[GameConstants.Difficulty]) * 5.0f;

            // The launch sound plays once, at creation, at the start position.
            SoundManager.Play3DSoundEffect(GameplayScene.sfxLibrary.GetSounds("Arrow")[0], position, GameConstants.MapSize, 0.5f);
        }

        /// <summary>
        /// Updates arrow position.
        /// </summary>
        /// <param name="time">Elapsed time.</param>
        public override void UpdatePosition(float time)
        {
            base.UpdatePosition(time);

            /* Calculate direction */
            setDirection();

            /* Update logic position */
            Position3D = PreviousPosition3D + NormalizedDirection * speed;
            set2DPosition();

            // The arrow hits when it reaches the ground or comes within DamageRadius of its
            // target.
            if ((Position3D.Y <= Map.GetAltitude(Position3D)) || (distanceFromTarget() < DamageRadius))
            {
                Hit();
            }
        }
    }
}
