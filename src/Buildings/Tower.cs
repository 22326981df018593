/*
 * Base class for buildings that carry a weapon. It keeps a camera offset, a weapon and a firing
 * sound. Firing goes through the tower's TowerL logic and then plays the sound. Drawing draws the
 * building first and then, when there is a weapon, the weapon at the building's position raised by
 * weaponPositionOffset.
 */
namespace AotPC.Buildings
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;

    using global::AotPC.Interfaces;
    using global::AotPC.TerrainGeneration;
    using global::AotPC.SoundManagement;
    using global::AotPC.Scenes;

    public abstract class Tower : Building, IMakeWeaponDrawableG
    {

        private float towerCameraOffset;
        private Weapons.Weapon weapon;
        private float weaponPositionOffset;
        /// <summary>
        /// One sound instance per tower, created once in the constructor and replayed on every
        /// shot.
        /// </summary>
        private SoundEffectInstance shootWeapon;

        public float TowerCameraOffset
        {
            get { return this.towerCameraOffset; }
        }

        public Vector3 TowerCameraOffsetVector { get; set; }

        public Weapons.Weapon Weapon
        {
            get { return this.weapon; }
        }

        public Tower(string type, TowerL towerLogic, float towerCameraOffset, Vector3 towerCameraOffsetVector, Weapons.Weapon weapon, float weaponPositionOffset)
            : base(type, towerLogic)
        {
            this.towerCameraOffset = towerCameraOffset;
            this.TowerCameraOffsetVector = towerCameraOffsetVector;
            this.weapon = weapon;
            this.weaponPositionOffset = weaponPositionOffset;
            // A tower without a weapon still gets a firing sound: the first "Arrow" entry from
            // GameplayScene.sfxLibrary. That library must already be loaded when such a tower is
            // built.
            if (weapon != null)
            {
                this.shootWeapon = weapon.GetWeaponSound().CreateInstance();
            }
            else
            {
                shootWeapon = GameplayScene.sfxLibrary.GetSounds("Arrow")[0].CreateInstance();
            }

        }

        /// <summary>
        /// Narrows Building.AddGraphics to TowerG, so a tower can only be given tower graphics.
        /// </summary>
        public void AddGraphics(TowerG towerGraphics)
        {
            base.AddGraphics(towerGraphics);
        }

        public virtual void RotateWeapon(float amount, float yaw, float pitch)
        {
            if (weapon != null)
            {
                weapon.WeaponGraphics.RotateWeapon(amount, yaw, pitch);
            }
        }

        public virtual void FireWeapon(Vector3 direction, float power)
        {
            // The cast holds because the constructor hands a TowerL to the base class as the
            // building's logic.
            TowerL towerLogic = (TowerL)this.BuildingLogic;
            towerLogic.FireWeapon(weaponPositionOffset, direction, power);
            // Volume is set to 0.5 again on every shot, right before the instance is played.
            shootWeapon.Volume = 0.5f;
            SoundManager.PlaySoundEffectInstance(shootWeapon);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection, Terrain terrain)
        {
            base.Draw(gameTime, view, projection, terrain);
            if (weapon != null)
            {
                this.weapon.Draw(gameTime, view, projection, terrain, this.BuildingLogic.getPosition(), this.weaponPositionOffset);
            }
            
        }

        public abstract void setPrice(int price);

        public abstract int getPrice();

        public abstract void MakeWeaponDrawable(Model model, Texture2D texture);
    }
}
