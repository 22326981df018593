/*
 * Turns mouse and keyboard into moves of the build camera, rotating only while the middle button
 * is held and adding key moves and right-button drags into one vector per frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using AotPC.Graphics.Cameras;

namespace AotPC.InputManagement.InputProfiles
{
    /// <summary>
    /// Build camera input: W/A/S/D move, the held right button drags the camera, the held middle
    /// button turns it.
    /// </summary>
    public class BuildCameraInputProfile : InputProfile
    {
        public BuildCameraInputProfile(BuildCamera camera)
            : base(camera)
        {
        }

        public override void RotateCamera(float amount, InputState input)
        {
            if (input.CurrentMouseState.MiddleButton == ButtonState.Pressed)
            {
                Camera.RotateCamera(amount, input.CurrentMouseState, input.PreviousMouseState);
            }
        }

        public override void MoveCamera(float amount, InputState input)
        {
            Vector3 move = Vector3.Zero;
            // Opposite keys cancel, so W together with S gives no forward move.
            if (input.IsKeyPressed(Keys.W)) move.Z -= 1;
            if (input.IsKeyPressed(Keys.S)) move.Z += 1;
            if (input.IsKeyPressed(Keys.A)) move.X -= 1;
            if (input.IsKeyPressed(Keys.D)) move.X += 1;
            // Three units per second: at 60 frames amount is about 0.0167, so one key moves 0.05
            // per frame; W with D moves that far on each axis.
            move *= 3 * amount;
            if (input.CurrentMouseState.RightButton == ButtonState.Pressed)
            {
                // The ground follows the mouse while dragging.
                move.X -= (input.CurrentMouseState.X - input.PreviousMouseState.X) * 0.02f;
                // At 0.02 per pixel, a 50-pixel drag to the right moves the camera 1 unit along
                // -X.
                move.Z -= (input.CurrentMouseState.Y - input.PreviousMouseState.Y) * 0.02f;
            }
            if (move != Vector3.Zero)
            {
                Camera.MoveCamera(move);
            }
        }
    }
}
