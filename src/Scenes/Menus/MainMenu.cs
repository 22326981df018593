/*
 * Builds five menu entries; four of them add a submenu on top of this scene through the scene
 * manager, and Exit ends the program through OnCancel. The entries start without text.
 * ChangeLanguage, which Activate runs first, fills in the texts; Activate then starts the menu
 * music if no song is playing.
 */
using System;
using AotPC.Settings.Languages;
using AotPC.SoundManagement;

namespace AotPC.Scenes.Menus
{
    /// <summary>
    /// The first menu: new game, load, options, high scores and exit. It plays the menu music that
    /// the world and load menus stop.
    /// </summary>
    class MainMenu : MenuScene
    {
        private MenuEntry newGameEntry;
        private MenuEntry loadEntry;
        private MenuEntry optionsEntry;
        private MenuEntry highScoreEntry;
        private MenuEntry exitEntry;

        public MainMenu() : base(GameLanguage.MainMenu)
        {
            // Empty texts for now; ChangeLanguage fills them in on activation and again whenever
            // the language changes.
            newGameEntry = new MenuEntry("");
            loadEntry = new MenuEntry("");
            optionsEntry = new MenuEntry("");
            highScoreEntry = new MenuEntry("");
            exitEntry = new MenuEntry("");

            // Each selection stacks a new menu scene on this one instead of replacing it.
            newGameEntry.SelectedFirst += (sender, e) => SceneManager.AddScene(new SelectWorldMenu());
            loadEntry.SelectedFirst += (sender, e) => SceneManager.AddScene(new LoadMenu());
            optionsEntry.SelectedFirst += (sender, e) => SceneManager.AddScene(new OptionsMenu());
            highScoreEntry.SelectedFirst += (sender, e) => SceneManager.AddScene(new HighScoreMenu());
            // Exit and Escape share one path.
            exitEntry.SelectedFirst += OnCancel;

            MenuEntries.Add(newGameEntry);
            MenuEntries.Add(loadEntry);
            MenuEntries.Add(optionsEntry);
            MenuEntries.Add(highScoreEntry);
            MenuEntries.Add(exitEntry);
        }

        public override void Activate()
        {
            base.Activate();
            // A song that is already playing is left alone, so only a silent start of this menu
            // begins the music.
            if (!SoundManager.IsSongPlaying())
            {
                SoundManager.PlaySong(GameplayScene.soundTrackLibrary.GetSounds("MenuMusic")[0]);
            }
        }

        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.MainMenu;
            newGameEntry.Text = GameLanguage.NewGame;
            loadEntry.Text = GameLanguage.Load;
            optionsEntry.Text = GameLanguage.Options;
            highScoreEntry.Text = GameLanguage.HighScore;
            exitEntry.Text = GameLanguage.Exit;
            // The subclass texts are set before the base step runs.
            base.ChangeLanguage();
        }

        /// <summary>
        /// Escape or Exit ends the program.
        /// </summary>
        protected override void OnCancel()
        {
            SceneManager.Game.Exit();
        }
    }
}
