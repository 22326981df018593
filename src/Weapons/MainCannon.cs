/*
 * A weapon built with the name MainCannon and the first CannonFire sound from the gameplay scene's
 * library.
 */
using AotPC.Scenes;
using Microsoft.Xna.Framework;

namespace AotPC.Weapons
{
    public class MainCannon : Weapon
    {
        public MainCannon() : base("MainCannon", GameplayScene.sfxLibrary.GetSounds("CannonFire")[0])
        {
        }

        public override void FireWeapon(Vector2 position, float positionOffset, Vector3 direction, float power)
        {
        }
    }
}
