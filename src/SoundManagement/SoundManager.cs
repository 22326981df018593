using AotPC.InputManagement;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System;

namespace AotPC.SoundManagement
{
    /// <summary>
    /// Class to manage the sounds in the game
    /// </summary>
    public class SoundManager
    {
        private static SoundEffectInstance soundInstance;

        //Interval of a step when increasing the volume
        private static float volumeSteps = 0.05f;
        /// <summary>
        /// All volume state is static and shared by every caller.
        /// </summary>
        private static float masterVolume = GameConstants.MasterVolume;
        private static float maxMusicVolume = GameConstants.MusicVolume;
        private static float musicVolume = GameConstants.MusicVolume;
        private static float maxSfxVolume = GameConstants.SfxVolume;
        private static float sfxVolume = GameConstants.SfxVolume;

        /// <summary>
        /// Property for the master volume
        /// </summary>
        public static float MasterVolume
	    {
            get { return masterVolume; }
	    }

        /// <summary>
        /// Property for the music volume
        /// </summary>
        public static float MusicVolume
        {
            get { return musicVolume; }
        }

        /// <summary>
        /// Property for the sfx volume
        /// </summary>
	    public static float SfxVolume
	    {
            get { return sfxVolume; }
	    }

        /// <summary>
        /// Increases the master volume
        /// </summary>
        public static void IncreaseMasterVolume()
        {
            // Raising the master volume also raises music and sfx, but only up to the level last
            // chosen for each, so they return to the player's setting.
            masterVolume += volumeSteps;
            masterVolume = ClampVolume(masterVolume);

            musicVolume += volumeSteps;
            musicVolume = ClampVolume(musicVolume, maxMusicVolume);

            sfxVolume += volumeSteps;
            sfxVolume = ClampVolume(sfxVolume, maxSfxVolume);

            ChangeMusicVolume();
            ChangeSfxVolume();
        }

        /// <summary>
        /// Decreases the master volume
        /// </summary>
        public static void DecreaseMasterVolume()
        {
            masterVolume -= volumeSteps;
            masterVolume = ClampVolume(masterVolume);

            musicVolume -= volumeSteps;
            // When lowering, music and sfx are capped at the new master volume, so neither exceeds
            // it.
            musicVolume = ClampVolume(musicVolume, masterVolume);

            sfxVolume -= volumeSteps;
            sfxVolume = ClampVolume(sfxVolume, masterVolume);

            ChangeMusicVolume();
            ChangeSfxVolume();
        }

        /// <summary>
        /// Increases the music volume
        /// </summary>
        public static void IncreaseMusicVolume()
        {
            musicVolume += volumeSteps;
            musicVolume = ClampVolume(musicVolume, masterVolume);
            // The chosen level becomes the ceiling that later master increases restore to.
            maxMusicVolume = musicVolume;
            ChangeMusicVolume();
        }

        /// <summary>
        /// Decreases the music volume
        /// </summary>
        public static void DecreaseMusicVolume()
        {
            musicVolume -= volumeSteps;
            musicVolume = ClampVolume(musicVolume, masterVolume);
            maxMusicVolume = musicVolume;
            ChangeMusicVolume();
        }

        /// <summary>
        /// Increases the sfx volume
        /// </summary>
        public static void IncreaseSfxVolume()
        {
            sfxVolume += volumeSteps;
            sfxVolume = ClampVolume(sfxVolume, masterVolume);
            maxSfxVolume = sfxVolume;
            ChangeSfxVolume();
        }

        /// <summary>
        /// Decreases the sfx volume
        /// </summary>
        public static void DecreaseSfxVolume()
        {
            sfxVolume -= volumeSteps;
            sfxVolume = ClampVolume(sfxVolume, masterVolume);
            maxSfxVolume = sfxVolume;
            ChangeSfxVolume();
        }

        /// <summary>
        /// Clamps the master volume
        /// </summary>
        private static float ClampVolume(float volume)
        {
            return ClampVolume(volume, 1);
        }

        /// <summary>
        /// Clamps the volume to the given maximum value
        /// </summary>
        private static float ClampVolume(float volume, float maxValue)
        {
            return MathHelper.Clamp(volume, 0, maxValue);
        }

        /// <summary>
        /// Applies the changes in volume for the music
        /// </summary>
        private static void ChangeMusicVolume()
        {
            MediaPlayer.Volume = musicVolume;
        }

        /// <summary>
        /// Applies the changes in volume for the sounds
        /// </summary>
        private static void ChangeSfxVolume()
        {
            // Only the most recently created instance is updated; earlier sounds keep their
            // volume.
            if (soundInstance != null)
            {
                soundInstance.Volume = sfxVolume;
            }
        }

        /// <summary>
        /// Checks if the music is played
        /// </summary>
        public static bool IsSongPlaying()
        {
            return (MediaPlayer.State == Microsoft.Xna.Framework.Media.MediaState.Playing);
        }

        /// <summary>
        /// Plays a song
        /// </summary>
        /// <param name="song">The song that should be played</param>
        public static void PlaySong(Song song)
        {
            MediaPlayer.Volume = MusicVolume;
            MediaPlayer.Play(song);
        }

        /// <summary>
        /// Stops the song
        /// </summary>
        public static void StopSong()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Plays a sound effect
        /// </summary>
        public static void PlaySoundEffect(SoundEffect sound)
        {
            // This replaces the stored instance, so later volume changes reach only this sound.
            soundInstance = sound.CreateInstance();
            PlaySoundEffectInstance(soundInstance);
        }

        /// <summary>
        /// Plays a sound effect
        /// </summary>
        public static void PlaySoundEffectInstance(SoundEffectInstance sfx)
        {
            // This multiplies the instance's current volume, so playing the same instance twice
            // compounds. With sfx at 0.5, the second play leaves it at 0.25 of its original
            // volume.
            sfx.Volume = sfx.Volume*sfxVolume;
            sfx.Play();
        }

        /// <summary>
        /// Plays a sound effect with custom volume
        /// </summary>
        /// <param name="volume">The given volume</param>
        public static void PlaySoundEffect(SoundEffect sound, float volume)
        {
            soundInstance = sound.CreateInstance();
            soundInstance.Volume = volume * sfxVolume;
            soundInstance.Play();
        }

        /// <summary>
        /// Plays a sound effect with a 3D position
        /// </summary>
        /// <param name="sound">The sound effect</param>
        /// <param name="soundPosition">The position on the ground plane</param>
        /// <param name="maxDistance">The maximum distance that player can hear sounds</param>
        public static void Play3DSoundEffect(SoundEffect sound, Vector2 soundPosition, float maxDistance)
        {
            Play3DSoundEffect(sound, soundPosition, maxDistance, 1f);
        }
        
        /// <summary>
        /// Plays a sound effect with a 3D position
        /// </summary>
        /// <param name="sound">The sound effect</param>
        /// <param name="soundPosition">The position on the ground plane</param>
        /// <param name="maxDistance">The maximum distance that player can hear sounds</param>
        /// <param name="volumeFactor">Factor the volume is scaled by</param>
        public static void Play3DSoundEffect(SoundEffect sound, Vector2 soundPosition, float maxDistance, float volumeFactor)
        {
            // The factor is clamped to 0..1, so it can only make the sound quieter.
            volumeFactor = MathHelper.Clamp(volumeFactor, 0, 1);

            //Gets only the x- and z-part of position
            var playerCameraPosition = new Vector2(InputProfileManager.CurrentProfile.Camera.Position.X,
                         InputProfileManager.CurrentProfile.Camera.Position.Z);

            //Calculates the distance
            float distance = Vector2.Distance(soundPosition, playerCameraPosition);

            //Gets the volume
            float volume = MathHelper.Clamp((float)Math.Pow(1 - distance / maxDistance, 3), 0, 1);

            //Gets the direction-vector; the ground plane's y is world z
            Vector3 direction = Vector3.Transform(new Vector3(soundPosition.X, 0, soundPosition.Y), InputProfileManager.CurrentProfile.Camera.ViewMatrix);

            float pan = MathHelper.Clamp(Vector3.Normalize(direction).X, -1, 1);

            //Sets the sound settings
            soundInstance = sound.CreateInstance();
            soundInstance.Volume = volume * sfxVolume * volumeFactor;

            soundInstance.Pan = pan;

            //Plays sound
            soundInstance.Play();
        }
    }
}
