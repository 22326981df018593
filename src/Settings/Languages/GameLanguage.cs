/*
 * Gives each game text as a static string property that reads the same-named key from the embedded
 * resources on every access. Nothing is cached here, so a change of the UI culture shows at the
 * next read. That is why scenes read their texts again in ChangeLanguage instead of keeping them
 * once. A culture without its own resources gets the neutral strings.
 */
using System.Resources;

namespace AotPC.Settings.Languages
{
    /// <summary>
    /// Strongly typed access to the GameLanguage string resources. Values follow
    /// Thread.CurrentThread.CurrentUICulture ("" English, "sv-FI" Swedish, "fi-FI" Finnish).
    /// </summary>
    public class GameLanguage
    {
        /// <summary>
        /// Created once, when the type is first used; the base name must match the embedded
        /// resource's namespace and file name, or the first lookup fails.
        /// </summary>
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("AotPC.Settings.Languages.GameLanguage", typeof(GameLanguage).Assembly);

        /// <summary>
        /// Each getter asks for the key spelled like its own name. GetString returns null for a key
        /// the resources lack, so a renamed key shows up as missing text, not as an exception.
        /// </summary>
        public static string Back { get { return ResourceManager.GetString("Back"); } }
        public static string BackButton { get { return ResourceManager.GetString("BackButton"); } }
        public static string Build { get { return ResourceManager.GetString("Build"); } }
        public static string BuildHudButton { get { return ResourceManager.GetString("BuildHudButton"); } }
        public static string BuildModeButton { get { return ResourceManager.GetString("BuildModeButton"); } }
        public static string Controls { get { return ResourceManager.GetString("Controls"); } }
        public static string DeselectTower { get { return ResourceManager.GetString("DeselectTower"); } }
        public static string Difficulty { get { return ResourceManager.GetString("Difficulty"); } }
        public static string DisplaySettings { get { return ResourceManager.GetString("DisplaySettings"); } }
        public static string Easy { get { return ResourceManager.GetString("Easy"); } }
        public static string Exit { get { return ResourceManager.GetString("Exit"); } }
        public static string ExitMessage { get { return ResourceManager.GetString("ExitMessage"); } }
        /// <summary>
        /// Titles such as this one are read when a menu sets its texts, so a menu reflects the
        /// language of its last ChangeLanguage.
        /// </summary>
        public static string GameOver { get { return ResourceManager.GetString("GameOver"); } }
        public static string GoBackToMainTower { get { return ResourceManager.GetString("GoBackToMainTower"); } }
        public static string Hard { get { return ResourceManager.GetString("Hard"); } }
        public static string HighScore { get { return ResourceManager.GetString("HighScore"); } }
        public static string HoldLeft { get { return ResourceManager.GetString("HoldLeft"); } }
        public static string HoldMiddle { get { return ResourceManager.GetString("HoldMiddle"); } }
        public static string HoldRight { get { return ResourceManager.GetString("HoldRight"); } }
        public static string Language { get { return ResourceManager.GetString("Language"); } }
        public static string Load { get { return ResourceManager.GetString("Load"); } }
        /// <summary>
        /// LoadingScene draws this only for a slow load.
        /// </summary>
        public static string Loading { get { return ResourceManager.GetString("Loading"); } }
        /// <summary>
        /// MainMenu reads this twice: in its constructor for the base title and again in
        /// ChangeLanguage.
        /// </summary>
        public static string MainMenu { get { return ResourceManager.GetString("MainMenu"); } }
        public static string Map { get { return ResourceManager.GetString("Map"); } }
        public static string MasterVolume { get { return ResourceManager.GetString("MasterVolume"); } }
        public static string MoveB { get { return ResourceManager.GetString("MoveB"); } }
        public static string MoveCamera { get { return ResourceManager.GetString("MoveCamera"); } }
        public static string MoveF { get { return ResourceManager.GetString("MoveF"); } }
        public static string MoveL { get { return ResourceManager.GetString("MoveL"); } }
        public static string MoveMouse { get { return ResourceManager.GetString("MoveMouse"); } }
        public static string MoveR { get { return ResourceManager.GetString("MoveR"); } }
        public static string MusicVolume { get { return ResourceManager.GetString("MusicVolume"); } }
        public static string NewGame { get { return ResourceManager.GetString("NewGame"); } }
        public static string Next { get { return ResourceManager.GetString("Next"); } }
        public static string No { get { return ResourceManager.GetString("No"); } }
        public static string Normal { get { return ResourceManager.GetString("Normal"); } }
        /// <summary>
        /// Shown by the build HUD when the click misses the terrain or hits a tile that is not
        /// buildable.
        /// </summary>
        public static string NotBuildable { get { return ResourceManager.GetString("NotBuildable"); } }
        public static string Options { get { return ResourceManager.GetString("Options"); } }
        public static string OverwriteConfirm { get { return ResourceManager.GetString("OverwriteConfirm"); } }
        public static string Pause { get { return ResourceManager.GetString("Pause"); } }
        /// <summary>
        /// GameplayScene appends ": " and the score to this, so the text should not carry its own
        /// colon.
        /// </summary>
        public static string Points { get { return ResourceManager.GetString("Points"); } }
        public static string Previous { get { return ResourceManager.GetString("Previous"); } }
        public static string PromptHighScore { get { return ResourceManager.GetString("PromptHighScore"); } }
        public static string Resume { get { return ResourceManager.GetString("Resume"); } }
        public static string RotateCamera { get { return ResourceManager.GetString("RotateCamera"); } }
        public static string Save { get { return ResourceManager.GetString("Save"); } }
        public static string SaveConfirm { get { return ResourceManager.GetString("SaveConfirm"); } }
        public static string SelectWorld { get { return ResourceManager.GetString("SelectWorld"); } }
        public static string SfxVolume { get { return ResourceManager.GetString("SfxVolume"); } }
        public static string Shoot { get { return ResourceManager.GetString("Shoot"); } }
        public static string SoundSettings { get { return ResourceManager.GetString("SoundSettings"); } }
        public static string SwitchTower { get { return ResourceManager.GetString("SwitchTower"); } }
        /// <summary>
        /// Shown when the logic refuses a tower on a buildable tile.
        /// </summary>
        public static string TileOccupied { get { return ResourceManager.GetString("TileOccupied"); } }
        public static string Tower { get { return ResourceManager.GetString("Tower"); } }
        public static string TowerModeButton { get { return ResourceManager.GetString("TowerModeButton"); } }
        /// <summary>
        /// Like every property here, the value is fetched at call time; a caller that stores the
        /// string keeps the old language until it reads again.
        /// </summary>
        public static string Yes { get { return ResourceManager.GetString("Yes"); } }
    }
}
