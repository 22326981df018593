/*
 * Game-over menu whose single entry loads the main menu through a loading scene. On its first
 * Update it asks the high-score table whether GameplayScene.Points qualifies. If it does, the menu
 * pushes a text-input popup, and that popup's Accepted event records the typed name with the
 * points and saves the table.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AotPC.Scenes.Menus;
using AotPC.InputManagement;

namespace AotPC.Scenes
{
    class GameOverMenu : MenuScene
    {
        #region Fields

        MenuEntry exitEntry;

        InputTextMenu inputTextMenu;

        private bool hasNotCheckedHighScore;

        #endregion

        #region Initialization

        public GameOverMenu()
            : base(Settings.Languages.GameLanguage.GameOver)
        {
            // Text starts empty and is set from the current language in ChangeLanguage.
            exitEntry = new MenuEntry("");
            exitEntry.SelectedFirst += new EventHandler(ExitToMainMenu);
            MenuEntries.Add(exitEntry);
            hasNotCheckedHighScore = true;
        }

        public override void Activate()
        {
            base.Activate();
        }

        public override void ChangeLanguage()
        {
            this.MenuTitle = Settings.Languages.GameLanguage.GameOver;
            exitEntry.Text = Settings.Languages.GameLanguage.Exit;
            base.ChangeLanguage();
        }

        #endregion

        #region Handle Input

        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            base.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);

            if (hasNotCheckedHighScore)
            {
                if (HighScoreMenu.HighScore.WasHighScore(GameplayScene.Points))
                {
                    inputTextMenu = new InputTextMenu(Settings.Languages.GameLanguage.PromptHighScore);
                    inputTextMenu.Accepted += new EventHandler<EventArgs>(WriteNameToHighScore);
                    this.SceneManager.AddScene(inputTextMenu);
                }
                // Cleared whether or not the score qualified, so the popup is added at most once
                // for this menu.
                hasNotCheckedHighScore = false;
            }
        }

        private void WriteNameToHighScore(object sender, EventArgs e)
        {
            // Reads the name from the popup stored in inputTextMenu, which is only assigned when
            // the score qualified; this handler is only attached to that popup.
            HighScoreMenu.HighScore.UpdateHighScore(GameplayScene.Points, inputTextMenu.InputText);
            HighScoreMenu.SaveHighScoreData();
        }

        /// <summary>
        /// Event handler for when the Exit menu entry is selected.
        /// </summary>
        public void ExitToMainMenu(object sender, EventArgs e)
        {
            // Hands a new BackgroundScene and MainMenu to LoadingScene.Load.
            LoadingScene.Load(SceneManager, false, null, new BackgroundScene(), new Scenes.Menus.MainMenu());
        }
        #endregion
    }
}
