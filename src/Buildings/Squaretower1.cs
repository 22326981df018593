/*
 * Defines a concrete tower type that passes its fixed type name, camera offsets and a
 * Squaretower1L logic object to Tower. Its graphics come from MakeDrawable at a scale of 1.5, and
 * it gives its weapon no separate drawable.
 */
namespace AotPC.Buildings
{   
        using Microsoft.Xna.Framework;
        using Microsoft.Xna.Framework.Graphics;
    public  class Squaretower1: Tower
    {
        /// <summary>
        /// Static, so one price is shared by every Squaretower1; calling setPrice on any instance
        /// changes the price reported by all of them.
        /// </summary>
        private static int Price = 300;
        private static float scalefactor = 1.5f;
        private static float towerCameraOffset = 4.5f;
        private static Vector3 towerCameraOffsetVector = new Vector3(0,0,5.0f);
        private static string type = "Squaretower1";

        public override void setPrice(int newPrice)
        {
            Price = newPrice;
        }

        public override int getPrice()
        {
            return Price;
        }

        /// <summary>
        /// The same 4.5 value is passed both as the camera offset and as the weapon position offset
        /// (the last base argument).
        /// </summary>
        public Squaretower1(Squaretower1L logic, Weapons.Weapon weapon) : base(type, logic, towerCameraOffset, towerCameraOffsetVector, weapon, towerCameraOffset) { }

        /// <summary>
        /// Builds its own logic object at the given position, tagged with the same type string as
        /// the building.
        /// </summary>
        public Squaretower1(Vector2 position, Weapons.Weapon weapon) : base(type, new Squaretower1L(type, position), towerCameraOffset, towerCameraOffsetVector, weapon, towerCameraOffset) { }

        public override void MakeDrawable(Model model, Texture2D texture)
        {
            this.AddGraphics(new Squaretower1G(model, texture, scalefactor));
        }

        public override void MakeWeaponDrawable(Model model, Texture2D texture)
        {
            //Intentionally left empty;
        }
    } 
}
