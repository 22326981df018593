/*
 * Pairs an arrow's ArrowL logic with its drawable. It either wraps an existing ArrowL or builds
 * one from position, offset, damage and target, and attaches an ArrowG once MakeDrawable supplies
 * a model and texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AotPC.Interfaces;

namespace AotPC.Props
{
    public class Arrow : Projectile
    {
        public static string type = "Arrow";

        public Arrow(ArrowL arrowLogic)
            : base(type, arrowLogic)
        {
        }

        public Arrow(Vector2 position, float positionOffset, int damage, IAttackable target)
            : base(type, new ArrowL(type, position, positionOffset, damage, target))
        {
        }

        public override void MakeDrawable(Model model, Texture2D texture)
        {
            AddGraphics(new ArrowG(model, texture));
        }
    }
}
