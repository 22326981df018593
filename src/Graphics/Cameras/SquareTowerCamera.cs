/*
 * Specializes the tower camera by keeping pitch between -70 and 45 degrees, stored in radians, and
 * by giving a flight offset of one unit along negative Z.
 */
#region using statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace AotPC.Graphics.Cameras
{
    public class SquareTowerCamera : TowerCamera
    {
        #region Constructors
            
        public SquareTowerCamera(Viewport viewport)
            : base(viewport)
        {}

        #endregion

        public override void ClampPitch()
        {
            // A pitch that is already in range is kept; for example, 1.0 radian (about 57 degrees)
            // becomes about 0.785.
            Pitch = MathHelper.Clamp(Pitch, MathHelper.ToRadians(-70), MathHelper.ToRadians(45));
        }

        public override Vector3 FlightOffset()
        {
            return new Vector3(0, 0, -1);
        }
    }
}
