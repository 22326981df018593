/*
 * Builds the in-game pause menu with six entries: resume, save, load, controls, sound settings and
 * exit. Entry texts and the title come from GameLanguage in ChangeLanguage. Each entry's first
 * action opens another scene on top, except resume, which closes this menu through OnCancel. Exit
 * opens a confirmation box, and accepting it loads the background and main menu scenes.
 */
namespace AotPC.Scenes.Menus
{
    using System;

    using global::AotPC.Utils.SaveLoad;
    using global::AotPC.Utils;
    using global::AotPC.Settings.Languages;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    class PauseMenu : MenuScene
    {
        private MenuEntry resumeEntry;
        private MenuEntry saveEntry;
        private MenuEntry loadEntry;
        private MenuEntry controlsEntry;
        private MenuEntry soundSettingsEntry;
        private MenuEntry exitEntry;
        private GameData gameData;

        /// <summary>
        /// Keeps the game data only so that it can be handed to the save menu.
        /// </summary>
        public PauseMenu(GameData gameData)
            : base("Pause")
        {
            this.gameData = gameData;

            // Entries start with empty text; ChangeLanguage fills in the real captions.
            resumeEntry = new MenuEntry("");
            saveEntry = new MenuEntry("");
            loadEntry = new MenuEntry("");
            controlsEntry = new MenuEntry("");
            soundSettingsEntry = new MenuEntry("");
            exitEntry = new MenuEntry("");

            resumeEntry.SelectedFirst += OnCancel;
            saveEntry.SelectedFirst += SaveEntrySelectFirst;
            loadEntry.SelectedFirst += LoadEntrySelectFirst;
            controlsEntry.SelectedFirst += ControlsEntrySelectFirst;
            soundSettingsEntry.SelectedFirst += SoundSettingsEntrySelectFirst;
            exitEntry.SelectedFirst += ExitEntrySelectedFirst;

            // Order of adding sets each entry's index, and therefore the order of keyboard
            // navigation and of layout from top to bottom.
            MenuEntries.Add(resumeEntry);
            MenuEntries.Add(saveEntry);
            MenuEntries.Add(loadEntry);
            MenuEntries.Add(controlsEntry);
            MenuEntries.Add(soundSettingsEntry);
            MenuEntries.Add(exitEntry);
        }

        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.Pause;
            resumeEntry.Text = GameLanguage.Resume;
            saveEntry.Text = GameLanguage.Save;
            loadEntry.Text = GameLanguage.Load;
            controlsEntry.Text = GameLanguage.Controls;
            soundSettingsEntry.Text = GameLanguage.SoundSettings;
            exitEntry.Text = GameLanguage.Exit;
            // Called after the texts are set, so the base class sees the updated captions.
            base.ChangeLanguage();
        }


        void SaveEntrySelectFirst(object sender, EventArgs e)
        {
            SceneManager.AddScene(new SaveMenu(gameData));
        }

        void LoadEntrySelectFirst(object sender, EventArgs e)
        {
            SceneManager.AddScene(new LoadMenu());
        }

        void ControlsEntrySelectFirst(object sender, EventArgs e)
        {
            SceneManager.AddScene(new Information.ControlsInformation());
        }

        void SoundSettingsEntrySelectFirst(object sender, EventArgs e)
        {
            SceneManager.AddScene(new SoundSettingsMenu());
        }

        void ExitEntrySelectedFirst(object sender, EventArgs e)
        {
            YesNoMenu confirmQuitMessageBox = new YesNoMenu(GameLanguage.ExitMessage);

            // The quit happens only through the Accepted event; declining just closes the
            // confirmation box.
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            SceneManager.AddScene(confirmQuitMessageBox);
        }

        /// <summary>
        /// Reached both from the resume entry and from Escape. It moves the mouse pointer to the
        /// centre of the viewport before the pause scene exits.
        /// </summary>
        protected override void OnCancel()
        {
            Viewport viewport = SceneManager.GraphicsDevice.Viewport;
            Mouse.SetPosition(viewport.Width / 2, viewport.Height / 2);
            base.OnCancel();
        }

        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            LoadingScene.Load(this.SceneManager, false, null, new BackgroundScene(), new MainMenu());
        }
    }
}
