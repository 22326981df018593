/*
 * A projectile whose type key is "CannonBall". It is built either around existing logic or by
 * creating CannonballL from launch values, and it draws with CannonBallG.
 */
#region using-statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AotPC.Props
{
    public class CannonBall : Projectile
    {
        private static string type = "CannonBall";

        public CannonBall(CannonballL logic) : 
            base(type, logic) 
        { }

        /// <summary>
        /// The argument order differs here: CannonballL takes damage before power, the reverse of
        /// this constructor.
        /// </summary>
        public CannonBall(Vector2 position, float positionOffset, 
            Vector3 direction, float power, int damage) :
            base(type, new CannonballL(type, position, positionOffset, direction, damage, power)) 
        { }
        
        public override void MakeDrawable(Model model, Texture2D texture)
        {
            AddGraphics(new CannonBallG(model, texture));
        }
    }
}
