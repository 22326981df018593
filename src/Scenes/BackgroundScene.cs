using System;
using Microsoft.Xna.Framework;

namespace AotPC.Scenes
{
    /// <summary>
    /// The menus' backdrop: the blank texture over the whole screen, tinted.
    /// </summary>
    class BackgroundScene : GameScene
    {
        public BackgroundScene()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Never covered: the menus are drawn on top of it.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            base.Update(gameTime, otherSceneHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SceneManager.SpriteBatch.Begin();
            SceneManager.SpriteBatch.Draw(SceneManager.BlankTexture, SceneManager.GraphicsDevice.Viewport.Bounds,
                new Color(30, 45, 70) * TransitionAlpha);
            SceneManager.SpriteBatch.End();
        }
    }
}
