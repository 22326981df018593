/*
 * Builds a two-entry menu for loading the single save file. Each frame it greys out and disables
 * the load entry when that file is absent. Choosing load deserialises the file into game data,
 * starts a gameplay scene from it through the loading scene, and stops the current song. Entry
 * texts are filled in by ChangeLanguage.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Xna.Framework;
using AotPC.Buildings;
using AotPC.Settings.Languages;
using AotPC.Graphics;
using AotPC.Utils.SaveLoad;
using AotPC.SoundManagement;

namespace AotPC.Scenes.Menus
{
    class LoadMenu : MenuScene
    {
        private MenuEntry loadEntry;
        private MenuEntry backEntry;


        public LoadMenu()
            : base(GameLanguage.Load)
        {

            // 各項目を生成
            loadEntry = new MenuEntry("");
            backEntry = new MenuEntry("");

            //選択時に呼び出されるイベントを追加
            loadEntry.SelectedFirst += LoadEntrySelected;
            backEntry.SelectedFirst += OnCancel;

            // 各項目をメニューに登録
            MenuEntries.Add(loadEntry);
            MenuEntries.Add(backEntry);
        }

        /// <summary>
        /// 言語が変更されたら文字を書き換える
        /// </summary>
        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.Load;

            loadEntry.Text = GameLanguage.Load;
            backEntry.Text = GameLanguage.Back;

            base.ChangeLanguage();
        }


        /// <summary>
        /// 毎フレーム呼ばれる更新処理
        /// </summary>
        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            // 基底クラスの実装を呼び出す
            base.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);

            // ロードメニューの選択肢を更新
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                //セーブファイルがない場合はロード選択肢がクリックできない
                if (MenuEntries[i] == loadEntry && !File.Exists("Saves/Save1.sav"))
                {
                    // The relative path is checked on every update, so a save file that appears
                    // while the menu is open enables the entry on the next frame. A disabled entry
                    // is always updated as not selected.
                    MenuEntries[i].IsClickable = false;
                    MenuEntries[i].Color = Color.Gray;
                    MenuEntries[i].FadeColor = Color.Gray;
                    MenuEntries[i].Update(this, false, gameTime);
                }
                else
                {
                    // An entry is drawn as selected only while this menu is active and the cursor
                    // is on it.
                    bool isSelected = IsActive && (i == SelectedEntry);
                    MenuEntries[i].IsClickable = true;
                    MenuEntries[i].Color = Color.White;
                    MenuEntries[i].FadeColor = Color.Yellow;
                    MenuEntries[i].Update(this, isSelected, gameTime);
                }
            }
        }


        /// <summary>
        /// Loadメニューが選択されたとき
        /// </summary>
        void LoadEntrySelected(object sender, EventArgs e)
        {
            GameData saveDataFromFile;

            //ゲームプレイシーンの前に行っている規定の処理（ポーズ処理等がされているかもしれない）を排除するために、
            //直接ファイルから新しく読み込みを行う。
            using (FileStream saveFile = new FileStream("Saves/Save1.sav", FileMode.Open))
            {
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // The surrogate selector and the binder take part in rebuilding the saved
                    // object graph; a stream that cannot be rebuilt raises SerializationException,
                    // which is caught below.
                    bf.SurrogateSelector = SaveSurrogate.Selector();
                    bf.Binder = new HighScoreMenu.HighScoreBinder();
                    // A file whose root object is not GameData throws InvalidCastException here,
                    // which this catch does not handle.
                    saveDataFromFile = (GameData)bf.Deserialize(saveFile);
                }
                catch (SerializationException ex)
                {
                    // Only serialization failures are rewrapped; the message is the fixed prefix
                    // followed directly by the original text.
                    throw new FileLoadException("Savedata corrupt" + ex.Message);
                }
            }

            GameplayScene gameplayScene = new GameplayScene(saveDataFromFile);

            LoadingScene.Load(SceneManager, true, gameplayScene);

            SoundManager.StopSong();
        }

    }
}
