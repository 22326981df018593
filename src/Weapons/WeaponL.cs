/*
 * Weapon logic that keeps only a position, set in the constructor and readable or writable through
 * Position.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AotPC.Weapons
{
    public class WeaponL
    {
        Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public WeaponL(Vector2 position)
        {
            this.position = position;
        }
    }
}
