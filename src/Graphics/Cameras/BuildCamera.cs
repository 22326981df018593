using AotPC.Buildings;
using AotPC.Scenes;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace AotPC.Graphics.Cameras
{
    /// <summary>
    /// A build camera as used by the keep during the setup phase, disconnected from the players position
    /// </summary>
    public class BuildCamera : Camera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BuildCamera"/> class.
        /// </summary>
        /// <param name="viewport">The graphics viewport of the device</param>
        /// <param name="position">The position of the camera eye</param>
        /// <param name="lookAt">Vector describing the direction the camera is centered on</param>
        public BuildCamera(Viewport viewport, Vector3 position, Vector3 lookAt) : base(viewport, position, lookAt)
        {
            // Starts tilted 45 degrees downward, which lies inside the -90 to -30 degree range
            // that RotateCamera enforces.
            Pitch = -MathHelper.PiOver4;
            MoveSpeed = 6f;
        }

        /// <summary>
        /// Rotates the camera in accordance to users input
        /// </summary>
        /// <param name="amount">The elapsed game time in seconds</param>
        /// <param name="current">The state of the mouse in the current frame</param>
        /// <param name="previous">The state of the mouse in the previous frame</param>
        public override void RotateCamera(float amount, MouseState current, MouseState previous)
        {
            // adapt the heading angle by the mouse position change, adjusted to the elapsed game time and camera rotation speed
            Yaw += RotationSpeed * (current.X - previous.X) * amount;
            // adapt the pitch angle by the mouse position change, adjusted to the elapsed game time and camera rotation speed
            Pitch += RotationSpeed * (current.Y - previous.Y) * amount;
            // Pitch stays between straight down (-90 degrees) and -30 degrees. A mouse move past
            // either end leaves it at the limit, so the view never reaches the horizon.
            Pitch = MathHelper.Clamp(Pitch, MathHelper.ToRadians(-90), MathHelper.ToRadians(-30)); //restricts the pitch to a low orientation so the camera points to the ground
            UpdateCamera();// update the view matrix to account for changes in parameters
        }

        /// <summary>
        /// Moves the camera in x and z direction as inputted by the user
        /// </summary>
        /// <param name="move">The movement vector inputted by the user</param>
        public override void MoveCamera(Vector3 move)
        {
            // creates transformation matrix from the heading angle
            Matrix rotate = Matrix.CreateRotationY(Yaw);
            // transform the user input vector with the rotation matrix so the camera relates to its orientation
            Vector3 moveVector = Vector3.Transform(move, rotate);
            // add moveVector, adjusted to camera speed, to the Position
            Position += MoveSpeed * moveVector;
            // Changing Position alone does not move the view; the view matrix only changes when
            // UpdateCamera rebuilds it. Only the yaw rotates the input, so an x/z move stays level
            // whatever the pitch.
            UpdateCamera(); // update the view matrix to account for changes in parameters
        }

        /// <summary>
        /// Update the view matrix
        /// </summary>
        public override void UpdateCamera()
        {
            //create transformation matrix from yaw and pitch
            var rotation = Matrix.CreateRotationX(Pitch) * 
                           Matrix.CreateRotationY(Yaw);
            // create point for the eye to look at relative to the eye's position (forward)
            var targetVector = Vector3.Forward;
            // transform the target vector with the rotation, so the relation of the target to the eye is dependent on the direction the eye faces
            var transformedTargetVector = Vector3.Transform(targetVector, rotation);
            // absolute value of the target vector relative to the eye
            var target = Position + transformedTargetVector;
            // create vector describing the "upwards" direction
            var upVector = Vector3.Up;
            // transform the "upwards" vector with the rotation, so it changes with the direction of the camera eye
            var transformedUpVector = Vector3.Transform(upVector, rotation);
            // create a lookAt matrix with the inputted values
            ViewMatrix = Matrix.CreateLookAt(Position, target, transformedUpVector);
        }
    }
}
