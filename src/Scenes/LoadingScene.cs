using System;
using Microsoft.Xna.Framework;
using AotPC.Settings.Languages;

namespace AotPC.Scenes
{
    /// <summary>
    /// Between two sets of scenes: tells every scene to exit, waits until they are gone, then adds
    /// the next ones. A slow load shows a loading text meanwhile.
    /// </summary>
    class LoadingScene : GameScene
    {
        private bool loadingIsSlow;
        private bool otherScenesAreGone;
        private GameScene[] scenesToLoad;

        private LoadingScene(bool loadingIsSlow, GameScene[] scenesToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.scenesToLoad = scenesToLoad;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Null entries in scenesToLoad are skipped.
        /// </summary>
        public static void Load(SceneManager sceneManager, bool loadingIsSlow, params GameScene[] scenesToLoad)
        {
            foreach (GameScene scene in sceneManager.GetScenes())
            {
                scene.ExitScene();
            }
            sceneManager.AddScene(new LoadingScene(loadingIsSlow, scenesToLoad));
        }

        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            base.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);

            if (otherScenesAreGone)
            {
                SceneManager.RemoveScene(this);
                foreach (GameScene scene in scenesToLoad)
                {
                    if (scene != null)
                    {
                        SceneManager.AddScene(scene);
                    }
                }
                // A long load should not look like one long frame to the next scene.
                SceneManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Loading starts only after one frame drawn alone, so the loading text is on screen.
            if (SceneState == SceneState.Active && SceneManager.GetScenes().Length == 1)
            {
                otherScenesAreGone = true;
            }

            if (loadingIsSlow)
            {
                SceneManager.DrawTextToScreen(GameLanguage.Loading);
            }
        }
    }
}
