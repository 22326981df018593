using AotPC.Scenes;
using AotPC.Scenes.Menus;
using Xunit;

namespace AotPC.Tests
{
    [Collection("Game")]
    public class StartTests
    {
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
            game.Run(() => scenes = game.Game.SceneManager.GetScenes());
            Assert.IsType<BackgroundScene>(scenes[0]);
            Assert.IsType<MainMenu>(scenes[scenes.Length - 1]);
        }
    }
}
