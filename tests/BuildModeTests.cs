/*
 * Checks building on the map through the game's own input. Start walks from the main menu through
 * the map menu into a battle, Press and Click feed a scene single frames of input, and Leave loads
 * the main menu again and waits for it. Until polls the game between batches of frames.
 * OptionsTests uses these helpers too, through a static using. The second test needs no battle and
 * builds a logic map from made-up heights.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using AotPC.Buildings;
using AotPC.InputManagement;
using AotPC.Logic;
using AotPC.Scenes;
using AotPC.Scenes.Menus;
using Xunit;

namespace AotPC.Tests
{
    [Collection("Game")]
    public class BuildModeTests
    {
        private readonly GameFixture game;

        public BuildModeTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Each key is sent in its own frame of 0.016 s, pressed now and not before, so several
        /// keys act as presses one after another.
        /// </summary>
        internal static void Press(GameScene scene, params Keys[] keys)
        {
            foreach (Keys key in keys)
                scene.HandleInput(GameFixture.Time(0.016), GameFixture.Input(new[] { key }, new Keys[0]));
        }

        /// <summary>
        /// New game, map 1, through the main menu and the map menu; Leave undoes it.
        /// </summary>
        internal static GameplayScene Start(GameFixture game)
        {
            MainMenu main = game.Top<MainMenu>();
            // Entry 0 with Enter opens the map menu, and Enter on that menu as it opens starts the
            // battle.
            game.Run(() => { main.SelectedEntry = 0; Press(main, Keys.Enter); });
            SelectWorldMenu maps = game.Top<SelectWorldMenu>();
            game.Run(() => Press(maps, Keys.Enter));
            Until(game, () => game.Top<GameplayScene>() != null);
            return game.Top<GameplayScene>();
        }

        internal static void Leave(GameFixture game)
        {
            game.Run(() =>
            {
                GameplayScene.Points = 0;
                GameConstants.HeightMap = "";
                LoadingScene.Load(game.Game.SceneManager, false, new BackgroundScene(), new MainMenu());
            });
            // Waits until the main menu is not just present but active.
            Until(game, () => game.Top<MainMenu>()?.SceneState == SceneState.Active);
        }

        internal static void Until(GameFixture game, Func<bool> done)
        {
            // At most 200 rounds of 5 frames, 1000 frames in all, with the condition checked
            // before each round. It gives up quietly, so the caller's next step fails instead.
            for (int i = 0; i < 200 && !done(); i++) game.Frames(5);
        }

        private static void Click(GameScene scene, int x, int y)
        {
            InputState input = GameFixture.Input(new Keys[0], new Keys[0]);
            // Pressed in the frame before and released now: a complete left click at (x, y) in one
            // frame.
            input.PreviousMouseState = new MouseState(x, y, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            input.CurrentMouseState = new MouseState(x, y, 0, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            scene.HandleInput(GameFixture.Time(0.016), input);
        }

        [Fact]
        public void BuildModePlacesSquareTowerOnFreeTileOnly()
        {
            GameplayScene battle = Start(game);
            try
            {
                game.Run(() =>
                {
                    // The build icon is clicked 50 pixels in from the right edge and 50 down.
                    int icon = battle.SceneManager.GraphicsDevice.Viewport.Width - 50;
                    Press(battle, Keys.F1);
                    Click(battle, icon, 50);
                    Click(battle, 640, 360);
                    // The second click lands on the tile just taken, so the count stays at two:
                    // the main tower and the new one.
                    Click(battle, 640, 360);
                    Assert.Equal(2, battle.LogicMap.Cast<MapTile>().Count(t => t.Tower != null));
                    Assert.IsType<Squaretower1>(battle.LogicHandle.GetNextTower(battle.LogicHandle.GetMainTower()));
                });
            }
            finally
            {
                // Leave runs even when an assertion fails, so the next test starts from the main
                // menu.
                Leave(game);
            }
        }

        [Fact]
        public void TileIsBuildableOnlyWhereItsOwnGroundIsHigh()
        {
            // The western half is low but walkable, the eastern half high; the logic map is 8 x 8.
            float[,] heights = new float[32, 32];
            for (int x = 0; x < 32; x++)
                for (int y = 0; y < 32; y++)
                    heights[x, y] = x < 16 ? 0.5f : 2f;
            MapTile[,] map = GameFixture.LogicMapOf(heights);
            for (int i = 0; i < 8; i++)
                for (int j = 1; j < 7; j++)
                    Assert.Equal(i >= 4, map[i, j].Buildable);
        }
    }
}
