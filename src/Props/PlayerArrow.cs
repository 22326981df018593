/*
 * Player-fired arrow that pairs PlayerArrowL logic, built from the shot's direction and power,
 * with ArrowG graphics. The graphics are attached later through MakeDrawable.
 */
using Microsoft.Xna.Framework;
using AotPC.Utils;
using Microsoft.Xna.Framework.Input;
using AotPC.Graphics;
using AotPC.Interfaces;
using AotPC.ContentLibraries;
using AotPC.Logic;
using AotPC.Logic.AIs;
using AotPC.Graphics.Props;
using AotPC.Props;

using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Props
{
    public class PlayerArrow : Projectile
    {
        
        /// <summary>
        /// Shared type key that both constructors pass to the base.
        /// </summary>
        public static string type = "Arrow";

        /// <summary>
        /// The constructors of the PlayerArrow.
        /// </summary>
        public PlayerArrow(PlayerArrowL logic) : base(type, logic) { }
        public PlayerArrow(Vector2 position, float positionOffset, int damage, Vector3 direction, float power)
            : base(type, new PlayerArrowL(type, position, positionOffset, direction, power)) { }

        public override void MakeDrawable(Model model, Texture2D texture)
        {
            AddGraphics(new ArrowG(model, texture));
            // Rotation is set only after the graphics are added.
            SetRotation();
        }
    }
}
