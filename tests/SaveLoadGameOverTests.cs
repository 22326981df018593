/*
 * Drives the running game with simulated key presses to check four things: saving and reloading a
 * battle through the pause and load menus, refusing a save that holds a type from outside the
 * game, a fallen main tower leading to a named high-score entry, and how the high-score table
 * ranks kills. Scene work runs on the game's thread inside game.Run, and game.Frames then lets
 * scene transitions finish. Start and End set and reset the static HeightMap and Points shared
 * between tests. Finally blocks delete the Saves and HighScores directories the tests create.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using AotPC.Buildings;
using AotPC.Interfaces;
using AotPC.Logic;
using AotPC.Scenes;
using AotPC.Scenes.Menus;
using AotPC.Utils.SaveLoad;
using Xunit;

namespace AotPC.Tests
{
    /// <summary>
    /// Pause, save and load through the menus; game over and the high-score table.
    /// </summary>
    [Collection("Game")]
    public class SaveLoadGameOverTests
    {
        /// <summary>
        /// One fixture shared by every test in the "Game" collection, so scene state carries from
        /// one test to the next.
        /// </summary>
        private readonly GameFixture game;

        public SaveLoadGameOverTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Runs the action after choosing a map, waits for loading to finish and returns the top
        /// gameplay scene, which is null if none appeared.
        /// </summary>
        private GameplayScene Start(System.Action action)
        {
            game.Run(() =>
            {
                GameConstants.HeightMap = GameConstants.HeightMap1;
                action();
            });
            // Sixty frames give the loading scene time to replace itself with its target before
            // Top looks for it.
            game.Frames(60);
            return game.Top<GameplayScene>();
        }

        private void End()
        {
            game.Run(() => LoadingScene.Load(game.Game.SceneManager, false, new BackgroundScene(), new MainMenu()));
            game.Frames(60);
            // Points and HeightMap are static, so they outlive this test instance and must be
            // reset for the next test.
            GameplayScene.Points = 0;
            GameConstants.HeightMap = "";
        }

        /// <summary>
        /// Presses the keys in the top scene of type T; on the game's thread.
        /// </summary>
        private void Press<T>(params Keys[] keys) where T : GameScene
        {
            // FindLast takes the topmost scene of type T, since the scene list ends with the top
            // scene.
            GameScene scene = System.Array.FindLast(game.Game.SceneManager.GetScenes(), s => s is T);
            foreach (Keys key in keys)
                scene.HandleInput(GameFixture.Time(0.016), GameFixture.Input(new[] { key }, new Keys[0]));
        }

        [Fact]
        public void SavedBattleComesBackThroughSaveAndLoadMenus()
        {
            GameplayScene scene = Start(() => LoadingScene.Load(game.Game.SceneManager, true, new GameplayScene()));
            // Two hundred frames let the spawner release its first enemy, which the saved-enemies
            // assertion needs.
            game.Frames(200); // the spawner's first enemy
            GameData saved = null;
            game.Run(() =>
            {
                foreach (MapTile tile in scene.LogicMap)
                    if (tile.Buildable && scene.LogicHandle.AddTowerToMap(new Squaretower1(tile.PositionOfCenter, null))) break;
                // Seven is set before the snapshot and the save; the later change to 3 means a
                // loaded 7 can only come from the file.
                GameplayScene.Points = 7;
                saved = scene.CreateGameData();
                // Escape opens the PauseMenu, Down and Enter reach the SaveMenu, Enter picks its
                // first slot, and Enter accepts the YesNoMenu's default choice.
                Press<GameplayScene>(Keys.Escape);
                Press<PauseMenu>(Keys.Down, Keys.Enter);
                Press<SaveMenu>(Keys.Enter);
                Press<YesNoMenu>(Keys.Enter);
                GameplayScene.Points = 3;
                // Down and Enter again on the PauseMenu; the following Start expects a LoadMenu to
                // be on top.
                Press<PauseMenu>(Keys.Down, Keys.Enter);
            });
            game.Frames(30);
            GameplayScene loaded = Start(() => Press<LoadMenu>(Keys.Enter));
            try
            {
                // A different instance shows the battle was rebuilt from the file, not kept.
                Assert.NotSame(scene, loaded);
                GameData data = null;
                game.Run(() => data = loaded.CreateGameData());
                Assert.Equal(7, GameplayScene.Points);
                Assert.Equal(2, saved.Buildings.Count);
                // Positions are compared in list order, so the main tower must stay first.
                Assert.Equal(saved.Buildings.Select(b => ((TowerL)b).getPosition()), data.Buildings.Select(b => ((TowerL)b).getPosition()));
                Assert.IsType<MainTowerL>(data.Buildings.First.Value);
                Assert.NotEmpty(saved.Enemies);
                Assert.Equal(saved.Enemies.Count, data.Enemies.Count);
                Assert.Equal(saved.SpawnData, data.SpawnData);
                Assert.Equal(saved.MaxEnemies, data.MaxEnemies);
            }
            finally
            {
                // Removing the save keeps the load entry empty for tests that expect no save.
                Directory.Delete("Saves", true);
                End();
            }
        }

        [Fact]
        public void LoadEntryIsInertWithoutSave()
        {
            // Down and Enter on the main menu reach entry 1, the LoadMenu, which the refusal test
            // selects directly.
            game.Run(() => Press<MainMenu>(Keys.Down, Keys.Enter));
            game.Frames(2);
            game.Run(() => Press<LoadMenu>(Keys.Enter));
            game.Frames(2);
            // With no save file, Enter leaves the LoadMenu on top instead of starting a battle.
            Assert.IsType<LoadMenu>(game.Game.SceneManager.GetScenes().Last());
            game.Run(() => Press<LoadMenu>(Keys.Escape));
            game.Frames(40);
            Assert.IsType<MainMenu>(game.Game.SceneManager.GetScenes().Last());
        }

        /// <summary>
        /// Declared in the test assembly, so a save holding it names a type the game does not
        /// define.
        /// </summary>
        [System.Serializable]
        private class Stranger : ISaveLogic
        {
            public string Type() { return "Stranger"; }
        }

        [Fact]
        public void LoadRefusesSaveHoldingTypesFromOutsideTheGame()
        {
            Directory.CreateDirectory("Saves");
            // A minimal GameData with a three-element SpawnData and one Stranger as its only
            // enemy.
            GameData data = new GameData { HeightMap = GameConstants.HeightMap1, SpawnData = new float[3], Enemies = new LinkedList<ISaveLogic>(new[] { new Stranger() }) };
            using (FileStream file = new FileStream("Saves/Save1.sav", FileMode.Create))
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.SurrogateSelector = SaveSurrogate.Selector();
                formatter.Serialize(file, data);
            }
            try
            {
                MainMenu main = game.Top<MainMenu>();
                game.Run(() => { main.SelectedEntry = 1; BuildModeTests.Press(main, Keys.Enter); });
                game.Frames(2);
                // The load is expected to fail with FileLoadException, and no gameplay scene may
                // appear afterwards.
                Assert.Throws<FileLoadException>(() => game.Run(() => Press<LoadMenu>(Keys.Enter)));
                Assert.Null(game.Top<GameplayScene>());
            }
            finally
            {
                Directory.Delete("Saves", true);
                // Escape closes the LoadMenu so the next test starts at the main menu.
                game.Run(() => Press<LoadMenu>(Keys.Escape));
                game.Frames(40);
            }
        }

        [Fact]
        public void FallenMainTowerLeadsToGameOverAndSavedHighScore()
        {
            GameplayScene scene = Start(() => LoadingScene.Load(game.Game.SceneManager, true, new GameplayScene()));
            // Damage far beyond the main tower's health knocks it down and starts game over.
            game.Run(() => ((TowerL)scene.LogicHandle.GetMainTower().BuildingLogic).takeDamage(100000));
            game.Frames(60);
            InputTextMenu prompt = game.Top<InputTextMenu>();
            try
            {
                Assert.NotNull(game.Top<GameOverMenu>());
                game.Run(() => Press<InputTextMenu>(Keys.Enter)); // blank name: inert
                // Typed as a player does: the menu reads MonoGame's own list of held keys as well.
                List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // LeftShift with A, then N twice, is expected to type "Ann".
                foreach (Keys[] keys in new[] { new[] { Keys.LeftShift, Keys.A }, new[] { Keys.N }, new[] { Keys.N } })
                    game.Run(() =>
                    {
                        // The keys are held only for this one HandleInput call and cleared right
                        // after, so none stays pressed into the next call.
                        held.AddRange(keys);
                        prompt.HandleInput(GameFixture.Time(0.016), GameFixture.Input(keys, new Keys[0]));
                        held.Clear();
                    });
                game.Frames(1);
                game.Run(() => Press<InputTextMenu>(Keys.Enter));
                // The static table is refreshed before it is read; the finally refreshes it again
                // after the HighScores directory is deleted.
                game.Run(() => HighScoreMenu.CheckForHighScoreData());
                Assert.Equal("Ann", HighScoreMenu.HighScore.Name(0));
                // No enemy was killed in this battle, so the stored kill count is 0.
                Assert.Equal(0, HighScoreMenu.HighScore.Kill(0));
                game.Frames(40);
                // Enter on the GameOverMenu leads back to the main menu.
                game.Run(() => Press<GameOverMenu>(Keys.Enter));
                game.Frames(60);
                Assert.NotNull(game.Top<MainMenu>());
            }
            finally
            {
                Directory.Delete("HighScores", true);
                game.Run(() => HighScoreMenu.CheckForHighScoreData());
                End();
            }
        }

        [Fact]
        public void HighScoreKeepsFiveBestTiesBelowAndMustBeatFifth()
        {
            // A fresh instance, separate from HighScoreMenu's static table.
            HighScore table = new HighScore();
            foreach (int kills in new[] { 9, 7, 5, 3, 1 })
                table.UpdateHighScore(kills, "k" + kills);
            // One only ties the fifth entry, so it is not a high score; two beats it.
            Assert.False(table.WasHighScore(1));
            Assert.True(table.WasHighScore(2));
            // Five ties k5 and goes in after it, so k1 drops off the end and the fifth entry
            // becomes k3.
            table.UpdateHighScore(5, "new");
            table.UpdateHighScore(2, "low"); // below the fifth: the table stays
            Assert.Equal(new[] { "k9", "k7", "k5", "new", "k3" }, Enumerable.Range(0, 5).Select(table.Name));
            Assert.Equal(new[] { 9, 7, 5, 5, 3 }, Enumerable.Range(0, 5).Select(table.Kill));
        }
    }
}
