using Microsoft.Xna.Framework;
using AotPC.Graphics.Cameras;
using AotPC.TerrainGeneration;

namespace AotPC.InputManagement
{
    /// <summary>
    /// Turns the player's input into movements of one camera.
    /// </summary>
    public abstract class InputProfile
    {
        private Camera camera;

        public Camera Camera
        {
            get { return camera; }
        }

        public InputProfile(Camera camera)
        {
            this.camera = camera;
        }

        /// <summary>
        /// Rotates and moves the camera by the time that passed this frame.
        /// </summary>
        public virtual void HandleInput(GameTime gameTime, InputState input, Terrain map)
        {
            float amount = (float)gameTime.ElapsedGameTime.TotalSeconds;
            RotateCamera(amount, input);
            MoveCamera(amount, input);
        }

        public abstract void RotateCamera(float amount, InputState input);

        public abstract void MoveCamera(float amount, InputState input);
    }
}
