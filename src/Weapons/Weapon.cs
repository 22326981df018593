using AotPC.Entities;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;

namespace AotPC.Weapons
{
    /// <summary>
    /// Abstract class that can be implements concrete weapons
    /// </summary>
    public abstract class Weapon : Entity
    {
        private String type;


        private WeaponG weaponGraphics;

        private SoundEffect weaponSound;


        /// <summary>
        /// Receive the graphical definition of a weapon
        /// </summary>
        public WeaponG WeaponGraphics { get { return weaponGraphics; } }


        /// <summary>
        /// Constructor for the weapon, noting its type and sound of firing
        /// </summary>
        /// <param name="type"></param>
        /// <param name="weaponSound"></param>
        public Weapon(String type, SoundEffect weaponSound)
        {
            this.type = type;
            this.weaponSound = weaponSound;
        }


        /// <summary>
        /// Adds graphical elements to the weapon
        /// </summary>
        /// <param name="weaponGraphics"></param>
        public void AddGraphics(WeaponG weaponGraphics)
        {
            // Draw uses these graphics, so they must be added before the weapon is drawn.
            this.weaponGraphics = weaponGraphics;
        }


        /// <summary>
        /// Abstract method to fire the weapon
        /// </summary>
        /// <param name="position">2D position</param>
        /// <param name="positionOffset">Position offset</param>
        /// <param name="direction">Direction</param>
        /// <param name="power">power of the weapon</param>
        public abstract void FireWeapon(Vector2 position, float positionOffset, Vector3 direction, float power);


        /// <summary>
        /// Release the sound of the weapon
        /// </summary>
        /// <returns></returns>
        public SoundEffect GetWeaponSound()
        {
            return weaponSound;
        }


        /// <summary>
        /// Draw the weapon on a specific scene
        /// </summary>
        /// <param name="gameTime">the gameTime of the scene</param>
        /// <param name="view">the view matrix of the scene</param>
        /// <param name="projection">the projection matrix of the scene</param>
        /// <param name="terrain">the terrain of the scene</param>
        /// <param name="position">position</param>
        /// <param name="weaponPositionOffset">position offset</param>
        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection, Terrain terrain, Vector2 position, float weaponPositionOffset)
        {
            float x = position.X;
            float z = position.Y;
            // The position's Y is world z. The model sits on the terrain at that point, raised by
            // the offset, and unlike Enemy it is not scaled.
            Vector3 modelPosition = new Vector3(x, terrain.GetAltitude(x, z) + weaponPositionOffset, z);
            weaponGraphics.Draw(gameTime, view, projection, modelPosition);
        }
        
        

        /// <summary>
        /// Returns the type of the weapon
        /// </summary>
        /// <returns></returns>
        public String GetTypeOfEntity()
        {
            return type;
        }
    }
}
