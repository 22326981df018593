using System.Collections.Generic;

namespace AotPC.InputManagement
{
    /// <summary>
    /// The cameras' input profiles of the battle.
    /// </summary>
    public enum Profile
    {
        TOWER_CAMERA_PROFILE,
        BUILD_CAMERA_PROFILE,
    }

    /// <summary>
    /// Holds the input profiles of a battle; the chosen one is the static CurrentProfile whose
    /// camera everything draws and hears with.
    /// </summary>
    public class InputProfileManager
    {
        private static InputProfile currentProfile;
        private Dictionary<Profile, InputProfile> profiles = new Dictionary<Profile, InputProfile>();

        public static InputProfile CurrentProfile
        {
            get { return currentProfile; }
        }

        public Dictionary<Profile, InputProfile> Profiles
        {
            get { return profiles; }
        }

        public void SetCurrentProfile(Profile profile)
        {
            currentProfile = profiles[profile];
        }
    }
}
