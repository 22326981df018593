/*
 * Mouse-look camera for a tower view. Each mouse offset from the viewport centre becomes a change
 * in yaw and pitch, the cursor is snapped back to the centre, and the view matrix is rebuilt from
 * those angles. The eye sits at Position plus the rotated offset vector, looking toward the
 * rotated forward direction. Subclasses supply FlightOffset, which is rotated the same way to give
 * WeaponDirection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Graphics.Cameras
{
    public abstract class TowerCamera : Camera
    {
        private Vector3 weaponDirection = Vector3.Zero;
        private Vector3 offsetVector;
        public abstract Vector3 FlightOffset();
        public Vector3 OffsetVector { get { return offsetVector; } set { offsetVector = value; } }

        public Vector3 WeaponDirection { get {
            return weaponDirection;
        } }

        public TowerCamera(Viewport viewport)
            : base(viewport, Vector3.Zero, Vector3.Zero)
        {
            offsetVector = Vector3.Backward;
        }

        public override void RotateCamera(float amount, MouseState current, MouseState previous)
        {
            float mouseX = current.X;
            float mouseY = current.Y;

            // True whenever the cursor is off centre on either axis; if it is centred, the angles
            // stay the same and the view is not rebuilt.
            if (mouseX > viewport.Width / 2 || mouseX < viewport.Width / 2 || mouseY > viewport.Height / 2 || mouseY < viewport.Height / 2)
            {
                float differenceX = mouseX - viewport.Width / 2;
                float differenceY = mouseY - viewport.Height / 2;

                Yaw -= RotationSpeed * differenceX * amount;
                Pitch -= RotationSpeed * differenceY * amount;
                ClampPitch();

                Mouse.SetPosition(viewport.Width / 2, viewport.Height / 2);

                UpdateCamera();
            }
        }

        public virtual void ClampPitch()
        {
            Pitch = MathHelper.Clamp(Pitch, MathHelper.ToRadians(-45), MathHelper.ToRadians(45));
        }

        public override void UpdateCamera()
        {
            Matrix rotationMatrix = Matrix.CreateRotationX(Pitch) * Matrix.CreateRotationY(Yaw);
            Vector3 transformedReference = Vector3.Transform(Vector3.Forward, rotationMatrix);
            Vector3 cameraLookAtVector = Position + transformedReference;

            Vector3 transformedUpVector = Vector3.Transform(Vector3.Up, rotationMatrix);

            Vector3 transformedOffset = Vector3.Transform(offsetVector, rotationMatrix);

            // At zero yaw and pitch with the default Backward offset, the eye is at Position + (0,
            // 0, 1) and looks at Position + (0, 0, -1).
            ViewMatrix = Matrix.CreateLookAt(Position + transformedOffset, cameraLookAtVector, transformedUpVector);

            weaponDirection = Vector3.Transform(FlightOffset(), rotationMatrix);
        }
    }
}
