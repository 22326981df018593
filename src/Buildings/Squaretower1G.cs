/*
 * Reorients the tower model's root transform once, when constructed; apart from that it adds
 * nothing to TowerG.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Graphics;
using AotPC.Weapons;
using AotPC.Utils.SaveLoad;

namespace AotPC.Buildings
{
    /// <summary>
    /// フィールド上に表示される塔を表すクラス
    /// </summary>
    public class Squaretower1G : TowerG
    {
        /// <summary>
        /// TowerGオブジェクトを生成する
        /// </summary>
        /// <param name="model">塔のモデル情報</param>
        /// <param name="texture">塔に貼る模様</param>
        /// <param name="scale">モデルの大きさ</param>
        public Squaretower1G(Model model, Texture2D texture, float scale)
            : base(model, texture, scale)
        {
            // XNA multiplies row vectors, so the -90° turn about X applies first and the 90° turn
            // about Y second. The change is made on the passed Model object itself, so every user
            // of that instance sees it.
            model.Root.Transform = Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateRotationY(MathHelper.ToRadians(90));
        }
    }
}
