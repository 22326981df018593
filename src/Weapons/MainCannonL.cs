/*
 * Cannon logic adding nothing to WeaponL beyond forwarding its position.
 */
using Microsoft.Xna.Framework;

namespace AotPC.Weapons
{
    public class MainCannonL : WeaponL
    {
        public MainCannonL(Vector2 position) : base(position)
        {
            
        }
    }
}
