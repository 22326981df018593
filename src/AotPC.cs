using Microsoft.Xna.Framework;
using AotPC.ContentLibraries;
using AotPC.Scenes;
using AotPC.Scenes.Menus;

namespace AotPC
{
    /// <summary>
    /// The game: graphics device, content and the SceneManager, starting on the background and the
    /// main menu.
    /// </summary>
    public class AotPC : Game
    {
        private GraphicsDeviceManager graphics;
        private SceneManager sceneManager;

        public SceneManager SceneManager
        {
            get { return sceneManager; }
        }

        public AotPC()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;

            sceneManager = new SceneManager(this);
            Components.Add(sceneManager);
        }

        /// <summary>
        /// Fills the battle's content libraries once from the list file and reads the high scores.
        /// </summary>
        protected override void LoadContent()
        {
            ContentLoader.LoadContent(Content, GameConstants.LoadGraphics, GameplayScene.modelLibrary,
                GameplayScene.textureLibrary, GameplayScene.imageLibrary, GameplayScene.sfxLibrary,
                GameplayScene.soundTrackLibrary);
            HighScoreMenu.CheckForHighScoreData();

            sceneManager.AddScene(new BackgroundScene());
            sceneManager.AddScene(new MainMenu());
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
