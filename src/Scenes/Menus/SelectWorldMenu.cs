/*
 * Offers two maps and a back entry. Picking a map sets GameConstants.HeightMap to the matching
 * height map, stops the music and loads a new GameplayScene through the loading scene.
 * ChangeLanguage fills in the entry texts, appending the map number to the localized word.
 */
#region using statements
using System;
using AotPC.Settings.Languages;
using AotPC.SoundManagement;

#endregion

namespace AotPC.Scenes.Menus
{
    class SelectWorldMenu : MenuScene
    {
        private MenuEntry mapOneEntry;
        private MenuEntry mapTwoEntry;
        private MenuEntry backEntry;

        #region Constructors

        public SelectWorldMenu() : base(GameLanguage.SelectWorld)
        {
            mapOneEntry = new MenuEntry("");
            mapTwoEntry = new MenuEntry("");
            backEntry = new MenuEntry("");

            mapOneEntry.SelectedFirst += SelectMapOne;
            mapTwoEntry.SelectedFirst += SelectMapTwo;
            backEntry.SelectedFirst += OnCancel;

            MenuEntries.Add(mapOneEntry);
            MenuEntries.Add(mapTwoEntry);
            MenuEntries.Add(backEntry);
        }

        #endregion

        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.SelectWorld;
            mapOneEntry.Text = GameLanguage.Map + " 1";
            mapTwoEntry.Text = GameLanguage.Map + " 2";
            backEntry.Text = GameLanguage.Back;

            base.ChangeLanguage();
        }

        #region Handle Input

        private void SelectMapOne(object sender, EventArgs e)
        {
            // The choice is stored in a shared static before StartNewGame constructs the new
            // GameplayScene.
            GameConstants.HeightMap = GameConstants.HeightMap1;

            StartNewGame();
        }

        private void SelectMapTwo(object sender, EventArgs e)
        {
            GameConstants.HeightMap = GameConstants.HeightMap2;

            StartNewGame();
        }

        private void StartNewGame()
        {
            SoundManager.StopSong();
            // Loading needs the game and its graphics device. If either is missing, this throws
            // instead of opening a scene, after the song has already been stopped.
            if (SceneManager.Game != null && SceneManager.Game.GraphicsDevice != null)
                LoadingScene.Load(SceneManager, true, new GameplayScene());
            else
                throw new NullReferenceException("No graphicsDevice/game object present");
        }

        #endregion
    }
}
