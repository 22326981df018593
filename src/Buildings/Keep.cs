/*
 * Tower type that hands its base a KeepL logic object, camera offsets, a weapon and a weapon
 * offset, and adds keep and cannon graphics on request.
 */
using Microsoft.Xna.Framework.Graphics;
using AotPC.Weapons;
using Microsoft.Xna.Framework;

namespace AotPC.Buildings
{
    public class Keep : Tower
    {
        Vector2 position;
        /// <summary>
        /// Passed to KeepG in MakeDrawable as the model scale.
        /// </summary>
        static float scalefactor = 2.0f;
        /// <summary>
        /// Static, so setPrice on any Keep changes the price that getPrice returns for every Keep.
        /// </summary>
        static int price = 20000;
        static float towerCameraOffset = 7f;
        static Vector3 towerCameraOffsetVector = new Vector3(0f, 0f, 5f);
        static float weaponPositionOffset = 4.5f;
        public Keep(Vector2 position, Weapon weapon) : base("keep main_cannon", new KeepL(position), towerCameraOffset, towerCameraOffsetVector, weapon, weaponPositionOffset)
        {
            this.position = position;
        }
        public override void setPrice(int newPrice)
        {
            price = newPrice;
        }
        public override int getPrice()
        {
            return price;
        }
        public override void MakeDrawable(Microsoft.Xna.Framework.Graphics.Model model, Microsoft.Xna.Framework.Graphics.Texture2D texture)
        {
            // Builds the keep's drawable with the shared scalefactor.
            AddGraphics(new KeepG(model, texture, scalefactor));
        }
        public override void MakeWeaponDrawable(Microsoft.Xna.Framework.Graphics.Model model, Microsoft.Xna.Framework.Graphics.Texture2D texture)
        {
            Weapon.AddGraphics(new MainCannonG(model, texture));
        }
    }
}
