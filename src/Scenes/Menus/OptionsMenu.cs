/*
 * Lets the player cycle the language and the difficulty and opens the sound settings and controls
 * scenes on top of this menu. Each cycling entry moves forward on its first event and backward on
 * its second, wrapping at both ends. The language index is static and starts from the thread's UI
 * culture. Picking a language sets that culture, flags the scene manager and relabels every entry.
 * The difficulty choice is written straight into GameConstants.Difficulty.
 */
using System;
using System.Globalization;
using System.Threading;
using AotPC.Scenes;
using AotPC.Scenes.Information;
using AotPC.Settings.Languages;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace AotPC.Scenes.Menus
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    class OptionsMenu : MenuScene
    {
        #region Fields
        private MenuEntry languageEntry;
        private MenuEntry difficultyEntry;
        private MenuEntry soundSettingsEntry;
        private MenuEntry controlsEntry;
        private MenuEntry backEntry;

        private String[] languages = { "English", "Svenska", "Suomi" };
        private String[] difficulties = {"Easy", "Normal", "Hard" };
        /// <summary>
        /// Static, so the initializer runs once for the type and the chosen language carries over
        /// to later instances of this menu.
        /// </summary>
        private static int currentLanguage = CheckCurrentCulture();
        /// <summary>
        /// Reads the global difficulty, so the menu opens showing the current setting.
        /// </summary>
        private int currentDifficulty = GameConstants.Difficulty;
        #endregion

        #region Initialization Methods for Constructor
        /// <summary>
        /// Returns the enum value used as the index into languages. Any UI culture other than fi-FI
        /// or sv-FI falls back to English.
        /// </summary>
        private static int CheckCurrentCulture()
        {
            if (Thread.CurrentThread.CurrentUICulture.Equals(CultureInfo.GetCultureInfo("fi-FI")))
            {
                return (int) Languagesenum.Suomi;
            }
            if (Thread.CurrentThread.CurrentUICulture.Equals(CultureInfo.GetCultureInfo("sv-FI")))
            {
                return (int) Languagesenum.Svenska;
            }
            return (int) Languagesenum.Engslish;
        }

        #endregion

        #region Handle Input

        public OptionsMenu(): base(GameLanguage.Options)
        {


            // Create our menu entries.
            languageEntry = new MenuEntry("");
            difficultyEntry = new MenuEntry("");
            soundSettingsEntry = new MenuEntry("");
            // Must run after languageEntry and difficultyEntry exist, since it writes their text.
            // It does not touch controlsEntry or backEntry, which can safely be created
            // afterwards.
            SetMenuEntryText();
            controlsEntry = new MenuEntry("");
            backEntry = new MenuEntry("");

            // Hook up menu event handlers.
            languageEntry.SelectedFirst += LanguageEntrySelectedUp;
            languageEntry.SelectedSecond += LanguageEntrySelectedDown;
            difficultyEntry.SelectedFirst += DifficultyEntrySelectedUp;
            difficultyEntry.SelectedSecond += DifficultyEntrySelectedDown;
            soundSettingsEntry.SelectedFirst += SoundSettingsMenuSelect;
            controlsEntry.SelectedFirst += ControlsEntrySelected;
            backEntry.SelectedFirst += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(languageEntry);
            MenuEntries.Add(difficultyEntry);
            MenuEntries.Add(controlsEntry);
            MenuEntries.Add(soundSettingsEntry);
            MenuEntries.Add(backEntry);
        }
        public override void ChangeLanguage()
        {
            // Replaces the initial English difficulty names with localized ones; the order stays
            // easy, normal, hard, so currentDifficulty still indexes the matching name.
            difficulties = new string[]{GameLanguage.Easy, GameLanguage.Normal, GameLanguage.Hard};
            MenuTitle = GameLanguage.Options;
            SetMenuEntryText();
            controlsEntry.Text = GameLanguage.Controls;
            soundSettingsEntry.Text = GameLanguage.SoundSettings;
            backEntry.Text = GameLanguage.Back;
            base.ChangeLanguage();
        }
        private void SwitchLanguage()
        {
            // Chooses the culture by comparing the display name at the current index. English maps
            // to CultureInfo.GetCultureInfo(""), which is the invariant culture.
            if (languages[currentLanguage] == "Svenska")
            {
                if (SceneManager != null) Thread.CurrentThread.CurrentUICulture = 
                        CultureInfo.GetCultureInfo("sv-FI");
            }
            else if (languages[currentLanguage] == "Suomi")
            {
                if (SceneManager != null) Thread.CurrentThread.CurrentUICulture =
                        CultureInfo.GetCultureInfo("fi-FI");
            }
            else if (languages[currentLanguage] == "English")
            {
                if (SceneManager != null) Thread.CurrentThread.CurrentUICulture =
                        CultureInfo.GetCultureInfo("");
            }   
            SceneManager.IsLanguageChanged = true;
        }
        private void SetMenuEntryText()
        {
            languageEntry.Text = GameLanguage.Language + ": " + languages[currentLanguage];
            difficultyEntry.Text = GameLanguage.Difficulty + ": " + difficulties[currentDifficulty];
        }
        /// <summary>
        /// Moves one step forward and wraps, for example from index 2 back to 0. The new culture is
        /// set before ChangeLanguage so the labels are rebuilt after the switch.
        /// </summary>
        void LanguageEntrySelectedUp(object sender, EventArgs e)
        {
            currentLanguage++;

            if (currentLanguage >= languages.Length)
                currentLanguage = 0;

            SwitchLanguage();
            ChangeLanguage();

        }
        /// <summary>
        /// Moves one step backward and wraps, for example from index 0 to 2, then applies the new
        /// language the same way.
        /// </summary>
        void LanguageEntrySelectedDown(object sender, EventArgs e)
        {
            currentLanguage--;

            if (currentLanguage < 0)
                currentLanguage = languages.Length - 1;

            SwitchLanguage();
            ChangeLanguage();
        }
        /// <summary>
        /// Cycles 0, 1, 2 and back to 0, and stores the result in the global setting. Only the two
        /// option labels need rewriting.
        /// </summary>
        void DifficultyEntrySelectedUp(object sender, EventArgs e)
        {
            currentDifficulty++;

            if (currentDifficulty >= difficulties.Length)
                currentDifficulty = 0;
            GameConstants.Difficulty = currentDifficulty;

            SetMenuEntryText();
        }
        void DifficultyEntrySelectedDown(object sender, EventArgs e)
        {
            currentDifficulty--;

            if (currentDifficulty < 0)
                currentDifficulty = difficulties.Length - 1;
            GameConstants.Difficulty = currentDifficulty;

            SetMenuEntryText();
        }
        /// <summary>
        /// Pushes the sound settings scene onto the scene manager, leaving this menu beneath it.
        /// </summary>
        void SoundSettingsMenuSelect(object sender, EventArgs e)
        {
            SceneManager.AddScene(new SoundSettingsMenu());
        }
        /// <summary>
        /// Opens the controls page scene over this menu; it starts on the tower page each time.
        /// </summary>
        void ControlsEntrySelected(object sender, EventArgs e)
        {
            SceneManager.AddScene(new ControlsInformation());
        }
        #endregion
    }
}
