/*
 * Defines a melee infantry enemy that takes its health, speed and damage limit from per-difficulty
 * tables. Once it has a target it turns toward it, and within 2.5 units it halts and attacks. Each
 * hit rolls between 1 and its difficulty-based maximum.
 */
using System;
using Microsoft.Xna.Framework;
using AotPC.Graphics;
using AotPC.Buildings;
using AotPC.Utils.SaveLoad;

namespace AotPC.Enemies
{
    [Serializable]
    public class HammerGuyL : InfantryL
    {
        private int maxDamage;
        /// <summary>プレイヤーユニットにダメージを与えるオブジェクト</summary>
        /// <param name="type">タイプ</param>
        /// <param name="position">位置</param>
        /// <param name="direction">移動方向</param>
        public HammerGuyL(String type, Vector2 position, Vector2 direction) :
            base(type, position, direction,
            GameConstants.baseHealthInfantry[GameConstants.Difficulty],
            GameConstants.baseSpeedInfantry[GameConstants.Difficulty],
            reloadTime)
        {


            maxDamage = GameConstants.baseDamageInfantry[GameConstants.Difficulty];
        }

        /// <summary>
        /// Static initialisers run before any instance constructor, so the base constructor already
        /// receives 300 here.
        /// </summary>
        private static float reloadTime = 300;

        public override void normalizeSpeed()
        {
            setSpeed(GameConstants.baseSpeedInfantry[GameConstants.Difficulty]);
        }

        public override int calculateDamage()
        {
            // Passes the stored maximum to InfantryL's random roll; with a maximum of 10 the
            // result is 1 to 10 inclusive.
            return base.calculateDamage(this.maxDamage);
        }


        public override bool isInPanic()
        {
            // Health below 20 counts as panic, and panicUpdate gives that state no behaviour of
            // its own.
            return getHealthPercentage() < 20;
        }


        public override void panicUpdate()
        {
        }

        public override void attackUpdate(GameTime time)
        {
            if (!hasTarget())
                return;

            // ターゲット方向を向く
            setDirectionTowardTarget();
            //攻撃範囲
            if (getDistanceFromTarget() < 2.5f)
            {
                // 攻撃しているときは動かない
                setSpeed(0);
                // 建物を攻撃
                attack(time);
            }
        }
    }
}
