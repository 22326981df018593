/*
 * Abstract weapon graphics over EntityG with scale fixed at 1.0; MoveWeapon and RotateWeapon have
 * empty bodies that subclasses may override.
 */
using Microsoft.Xna.Framework.Graphics;
using AotPC.Interfaces;
using Microsoft.Xna.Framework;
using AotPC.Graphics;

namespace AotPC.Weapons
{
    public abstract class WeaponG : EntityG, IWeaponG
    {
        public WeaponG(Model model, Texture2D texture)
            : base(model, texture, 1.0f)
        {

        }

        public virtual void MoveWeapon()
        {

        }

        public virtual void RotateWeapon(float amount, float yaw, float pitch)
        {
        }
    }
}
