/*
 * Graphics for cannonball projectiles. It differs from ProjectileG only by the scale of 2 it sets.
 */
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework;
using AotPC.Graphics;
using AotPC.Interfaces;
using AotPC.ContentLibraries;
using AotPC.Logic;
using AotPC.Logic.AIs;
using AotPC.Graphics.Props;


namespace AotPC.Props
{
    public class CannonBallG : ProjectileG
    {
        /// <summary>
        /// The constructor of the CannonBallG.
        /// </summary>
        public CannonBallG (Model model, Texture2D texture)
            : base(model, texture)
        {
            this.setScale(2);
        }
    }
}
