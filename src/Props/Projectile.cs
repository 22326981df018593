/*
 * Pairs projectile logic, which owns position, direction and existence, with graphics that draw
 * it. Each Update advances the logic and then copies its direction into the graphics' yaw and
 * pitch. AddGraphics, normally reached through a subclass's MakeDrawable, must therefore run
 * before the first Update or Draw. The type string is also the key GraphicsHandle uses to find the
 * model and texture.
 */
#region using-statements
using AotPC.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using AotPC.Interfaces;
#endregion

namespace AotPC.Props
{
    /// <summary>
    /// An abstract class inheriting from Entity, and adding graphics capabilities.
    /// </summary>
    public abstract class Projectile : Entity, IDrawableG
    {
        private ProjectileG projectileGraphics;
        private ProjectileL projectileLogic;

        private string typeOfProjectile;

        public ProjectileL ProjectileLogic
        {
            get { return projectileLogic; }
        }

        public Projectile(string type, ProjectileL projectileLogic)
            : base()
        {
            this.typeOfProjectile = type;
            this.projectileLogic = projectileLogic;
        }

        #region Graphics

        public abstract void MakeDrawable(Model model, Texture2D texture);

        public void AddGraphics(ProjectileG projectileGraphics)
        {
            this.projectileGraphics = projectileGraphics;
        }

        public void Draw(GameTime gameTime, Matrix view, Matrix projection, TerrainGeneration.Terrain map)
        {
            projectileGraphics.Draw(gameTime, projectileLogic.Position3D, view, projection);
        }

        #endregion

        #region Overrides

        public void Update(GameTime gameTime)
        {
            projectileLogic.Update(gameTime);
            SetRotation();
        }

        protected void SetRotation()
        {
            // Yaw comes from the angle between the direction and +X. Acos only returns 0 to π, so
            // directions with positive Z are mirrored to 2π minus that angle. For example, (0,0,1)
            // gives π/2 and becomes 3π/2, while (0,0,-1) stays at π/2.
            float rotation = (float)Math.Acos(Vector3.Dot(projectileLogic.NormalizedDirection, Vector3.Right));
            if (projectileLogic.NormalizedDirection.Z > 0)
                rotation = (float)(2.0 * Math.PI - rotation);
            // A rising direction (Y > 0) gives a negative pitch; for example, Y = 0.5 gives -π/6.
            float pitch = (float)Math.Asin(-projectileLogic.NormalizedDirection.Y);
            projectileGraphics.Rotation = rotation;
            projectileGraphics.Pitch = pitch;
        }

        public bool exists()
        {
            return projectileLogic.exists();
        }

        internal void AddMap(TerrainGeneration.Terrain Map)
        {
            projectileLogic.Map = Map;
        }

        public string GetTypeOfEntity()
        {
            return typeOfProjectile;
        }

        #endregion
    }
}
