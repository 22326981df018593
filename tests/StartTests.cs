/*
 * Checks the startup scene stack, with the background at the bottom and the main menu on top. It
 * also opens each main-menu entry with Down and Enter and returns with Escape, and checks that the
 * Exit entry raises the game's Exiting event.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using AotPC.Scenes;
using AotPC.Scenes.Menus;
using Xunit;

namespace AotPC.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        /// <summary>
        /// Empty array passed as the second key set for every simulated input.
        /// </summary>
        private static readonly Keys[] None = new Keys[0];
        private readonly GameFixture game;

        public StartTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void GameStartsOnMainMenuOverBackground()
        {
            game.Frames(3);
            GameScene[] scenes = null;
            // Scenes are read on the game's thread; index 0 is the bottom of the stack and the
            // last element is the top.
            game.Run(() => scenes = game.Game.SceneManager.GetScenes());
            Assert.IsType<BackgroundScene>(scenes[0]);
            Assert.IsType<MainMenu>(scenes[scenes.Length - 1]);
        }

        [Theory]
        [InlineData(1, typeof(SelectWorldMenu))]
        [InlineData(2, typeof(LoadMenu))]
        [InlineData(3, typeof(OptionsMenu))]
        [InlineData(4, typeof(HighScoreMenu))]
        public void ArrowsAndEnterOpenEachEntryAndEscapeReturns(int downs, Type screen)
        {
            MainMenu menu = game.Top<MainMenu>();
            game.Run(() =>
            {
                // Down wraps from the last entry (Exit) to the first.
                menu.SelectedEntry = 4;
                // Starting from entry 4, one Down wraps to 0 (SelectWorldMenu), two reach 1
                // (LoadMenu), three reach 2 (OptionsMenu), and four reach 3 (HighScoreMenu).
                for (int i = 0; i < downs; i++)
                {
                    menu.HandleInput(GameFixture.Time(0.016), GameFixture.Input(new[] { Keys.Down }, None));
                }
                menu.HandleInput(GameFixture.Time(0.016), GameFixture.Input(new[] { Keys.Enter }, None));
            });
            // Forty frames let the menu transition finish before the top scene is checked.
            game.Frames(40);
            GameScene top = game.Top<GameScene>();
            Assert.IsType(screen, top);

            game.Run(() => top.HandleInput(GameFixture.Time(0.016), GameFixture.Input(new[] { Keys.Escape }, None)));
            game.Frames(40);
            Assert.IsType<MainMenu>(game.Top<GameScene>());
        }

        [Fact]
        public void ExitEntryEndsTheGame()
        {
            bool exiting = false;
            // The handler records the request and cancels it, so the shared game keeps running for
            // later tests.
            EventHandler<ExitingEventArgs> cancel = (sender, e) => { exiting = true; e.Cancel = true; };
            MainMenu menu = game.Top<MainMenu>();
            game.Run(() =>
            {
                game.Game.Exiting += cancel;
                menu.SelectedEntry = 4;
                menu.HandleInput(GameFixture.Time(0.016), GameFixture.Input(new[] { Keys.Enter }, None));
                // Ticking inside the same Run lets the exit request reach Exiting while the
                // handler is still attached; removing it afterwards lets later exits proceed.
                game.Game.Tick();
                game.Game.Exiting -= cancel;
            });
            Assert.True(exiting);
        }
    }
}
