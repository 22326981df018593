using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Weapons
{
    /// <summary>
    /// The keep's cannon, turned about Y with the camera's yaw; its barrel points along -Z in the
    /// model, the camera's forward.
    /// </summary>
    public class MainCannonG : WeaponG
    {
        public MainCannonG(Model model, Texture2D texture)
            : base(model, texture)
        {
        }

        public override void RotateWeapon(float amount, float yaw, float pitch)
        {
            // The barrel tips with the pitch through the model's root bone and turns with the yaw.
            Model.Root.Transform = Matrix.CreateRotationX(pitch);
            Rotation = yaw;
        }
    }
}
