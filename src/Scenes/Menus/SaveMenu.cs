/*
 * Menu with a save entry and a back entry for writing the given GameData to Saves/Save1.sav.
 * Choosing save opens a YesNoMenu whose question depends on whether that file exists. Accepting it
 * serializes the data with BinaryFormatter and a surrogate selector, then closes this menu.
 */
using AotPC.Settings.Languages;
using AotPC.Utils.SaveLoad;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;

namespace AotPC.Scenes.Menus
{
    class SaveMenu : MenuScene
    {
        static string saveFolder = "Saves";
        static string saveFileName = "Save1.sav";
        GameData gameData;

        MenuEntry saveEntry;

        MenuEntry backEntry;


        public SaveMenu(GameData gameData)
            : base(GameLanguage.Save)
        {
            this.gameData = gameData;
            // Entry texts start empty and are filled from GameLanguage in ChangeLanguage.
            saveEntry = new MenuEntry(string.Empty);
            backEntry = new MenuEntry(string.Empty);

            saveEntry.SelectedFirst += new EventHandler(SaveGameSelected);
            backEntry.SelectedFirst += new EventHandler(OnCancel);

            MenuEntries.Add(saveEntry);
            MenuEntries.Add(backEntry);
        }

        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.Save;
            saveEntry.Text = GameLanguage.Save;
            backEntry.Text = GameLanguage.Back;
            base.ChangeLanguage();
        }

        private void SaveGameSelected(object sender, EventArgs e)
        {
            YesNoMenu overwriteMenu = null;
            if (File.Exists(saveFolder + "/" + saveFileName))
                overwriteMenu = new YesNoMenu(GameLanguage.OverwriteConfirm);
            else
                overwriteMenu = new YesNoMenu(GameLanguage.SaveConfirm);

            // Only Accepted is subscribed, so nothing is written unless the player confirms.
            overwriteMenu.Accepted += new EventHandler<EventArgs>(SaveConfirm);
            SceneManager.AddScene(overwriteMenu);
        }

        private void SaveConfirm(object sender, EventArgs e)
        {
            Directory.CreateDirectory(saveFolder);
            // FileMode.Create truncates an existing save before writing.
            FileStream fileStream = new FileStream(saveFolder + "/" + saveFileName, FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.SurrogateSelector = SaveSurrogate.Selector();

            try
            {
                formatter.Serialize(fileStream, gameData);
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                Trace.WriteLine("Failed to serialize. Reason: " + ex.Message);
                // A serialization failure is traced and rethrown as FileLoadException.
                throw new FileLoadException("Savedata corrupt");
            }
            finally
            {
                fileStream.Close();
                // Runs in finally, so the stream is closed and the menu is left on success and on
                // failure alike.
                OnCancel();
            }

        }
    }
}
