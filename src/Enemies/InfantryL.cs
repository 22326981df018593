/*
 * Shared base for infantry enemies that adds a per-instance random source for rolling attack
 * damage on top of EnemyL.
 */
using System;
using Microsoft.Xna.Framework;
using AotPC.Graphics;
using AotPC.Buildings;
using AotPC.Utils.SaveLoad;

namespace AotPC.Enemies
{
    [Serializable]
    public abstract class InfantryL : EnemyL
    {
        private Random damage;
        /// <summary>プレイヤーユニットにダメージを与えるオブジェクト</summary>
        /// <param name="type">タイプ</param>
        /// <param name="position">位置</param>
        /// <param name="direction">移動方向</param>
        public InfantryL(String type, Vector2 position, Vector2 direction, int health, float speed, float reloadTime)
            : base(type, position, direction, health, speed, reloadTime)
        {
            damage = new Random();
        }

        public virtual int calculateDamage(int max)
        {
            // Random.Next excludes its upper bound, hence max + 1; a max of 0 still yields 1,
            // since Next(1, 1) returns 1.
            return damage.Next(1, max + 1);
        }



    }
}
