/*
 * Base for cameras that hold a viewport, position, yaw and pitch; the projection is fixed at
 * construction, while subclasses keep ViewMatrix current in UpdateCamera and react to input in
 * RotateCamera and MoveCamera.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AotPC.Graphics.Cameras
{
    /// <summary>
    /// Base camera: position, yaw and pitch, and the view and projection matrices of the viewport.
    /// </summary>
    public abstract class Camera
    {
        protected Viewport viewport;
        private Matrix projectionMatrix;

        public float Pitch { get; set; }
        public float Yaw { get; set; }
        public float MoveSpeed { get; set; }
        public Vector3 Position { get; set; }
        public Matrix ViewMatrix { get; set; }

        /// <summary>
        /// Radians turned per pixel of mouse movement and second.
        /// </summary>
        public float RotationSpeed
        {
            get { return 0.3f; }
        }

        public Matrix ProjectionMatrix
        {
            get { return projectionMatrix; }
        }

        public Camera(Viewport viewport, Vector3 position, Vector3 lookAt)
        {
            this.viewport = viewport;
            Position = position;
            MoveSpeed = 1f;
            // A 45-degree field of view at the viewport's aspect, 16:9 at 1280 by 720, drawing
            // from 0.1 to 500 units.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, viewport.AspectRatio, 0.1f, 500f);
            // A look-at from a point to itself has no direction, so the identity matrix is used
            // instead.
            ViewMatrix = position == lookAt ? Matrix.Identity : Matrix.CreateLookAt(position, lookAt, Vector3.Up);
        }

        public abstract void RotateCamera(float amount, MouseState current, MouseState previous);

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void MoveCamera(Vector3 move)
        {
        }

        public abstract void UpdateCamera();
    }
}
