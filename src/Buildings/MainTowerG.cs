/*
 * Defines the base's main tower in two parts. MainTower passes its type string, a logic object,
 * camera offsets and a weapon to the Tower base, and MainTowerG is the drawable it creates.
 * Drawables are attached after construction, once MakeDrawable and MakeWeaponDrawable receive a
 * model and texture.
 */
using Microsoft.Xna.Framework;
using AotPC.ContentLibraries;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AotPC.Interfaces;
using AotPC.Weapons;

namespace AotPC.Buildings
{
    /// <summary>
    /// Drawable of the main tower.
    /// </summary>
    public class MainTowerG : TowerG
    {
        public MainTowerG(Model model, Texture2D texture, float scale)
            : base(model, texture, scale)
        {
            // Matrices are applied in row-vector order, so the model turns -90 degrees about X and
            // then 90 degrees about Y; this sets the root bone of the passed Model object itself.
            model.Root.Transform = Matrix.CreateRotationX(MathHelper.ToRadians(-90.0f)) * Matrix.CreateRotationY(MathHelper.ToRadians(90.0f));
        }
    }

    /// <summary>
    /// Tower that belongs to base, constant type
    /// </summary>
    public class MainTower : Tower
    {
        //tower's price
        private static int price = 20000;
          
        //scale factor for drawables
        private static float scalefactor = 2;

        //position offset for weapons
        private static float weaponPositionOffset = 4.5f;

        private static float towerCameraOffset = 7f;

        private static Vector3 towerCameraOffsetVector = new Vector3(0f, 0f, 5f);

        private static string type = "Keep MainCannon";

        /// <summary>
        /// Price is static, so a new value applies to every MainTower.
        /// </summary>
        public override void setPrice(int newPrice)
        {
            price = newPrice;
        }

        public override int getPrice()
        {
            return price;
        }

        public MainTower(MainTowerL logic, Weapon weapon)
            : base(type, logic, towerCameraOffset, towerCameraOffsetVector, weapon, weaponPositionOffset)
        {
        }

        /// <summary>
        /// Builds its own MainTowerL from the same type string and the given map position.
        /// </summary>
        public MainTower(Vector2 position, Weapon weapon)
            : base(type, new MainTowerL(type, position), towerCameraOffset, towerCameraOffsetVector, weapon, weaponPositionOffset)
        {
        }

        public override void MakeDrawable(Model model, Texture2D texture)
        {
            AddGraphics(new MainTowerG(model, texture, scalefactor));
        }

        public override void MakeWeaponDrawable(Model model, Texture2D texture)
        {
            // A tower may have no weapon, in which case no cannon drawable is made.
            if (Weapon != null)
                Weapon.AddGraphics(new MainCannonG(model, texture));
        }
    }
}
