/*
 * Holds an ordered list of scenes and drives them as a game component, with the last scene in the
 * list on top. Update walks from top to bottom, letting only the first active or transitioning
 * scene handle input and telling lower scenes when a non-popup scene covers them. Draw paints from
 * bottom to top, so upper scenes land over lower ones. Shared fonts, a blank texture and a sprite
 * batch are loaded once for scenes to use. A language-change flag reaches every scene during one
 * update and is then cleared.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using AotPC.InputManagement;

namespace AotPC.Scenes
{
    /// <summary>
    /// 複数のシーンを管理し、更新と描画を行うコンポーネント
    /// </summary>
    public class SceneManager : DrawableGameComponent
    {
        private bool isLanguageChanged;
        private SpriteBatch spriteBatch;
        private Dictionary<string, SpriteFont> fonts;
        private Texture2D blankTexture;
        private bool isInitialized;

        public bool IsLanguageChanged
        {
            get { return isLanguageChanged; }
            set { isLanguageChanged = value; }
        }

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public Dictionary<string, SpriteFont> Fonts
        {
            get { return fonts; }
        }

        public Texture2D BlankTexture
        {
            get { return blankTexture; }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Base Initialize triggers LoadContent, which activates the scenes added so far.
            // Setting the flag afterwards makes later AddScene calls activate their scenes
            // directly.
            isInitialized = true;
        }

        private List<GameScene> scenes = new List<GameScene>();
        private List<GameScene> tempScenes = new List<GameScene>();
        private InputState input = new InputState();

        public SceneManager(AotPC game)
            : base(game)
        {
        }

        /// <summary>
        /// 共通で使うフォントとテクスチャを読み込む
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            fonts = new Dictionary<string, SpriteFont>();
            fonts.Add("menufont_20", content.Load<SpriteFont>("Fonts/menufont_20"));
            fonts.Add("menufont_14", content.Load<SpriteFont>("Fonts/menufont_14"));
            blankTexture = content.Load<Texture2D>("Images/Backgrounds/blank");

            foreach (GameScene scene in scenes)
            {
                scene.Activate();
            }
        }

        protected override void UnloadContent()
        {
            foreach (GameScene scene in scenes)
            {
                scene.Unload();
            }
        }

        /// <summary>
        /// 毎フレーム呼ばれる更新処理
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            input.Update();

            // 更新中にシーンが追加・削除されても良いようにコピーを作る
            tempScenes.Clear();
            foreach (GameScene scene in scenes)
            {
                tempScenes.Add(scene);
            }

            // Input starts out as taken when the game window is inactive, so no scene handles
            // input then.
            bool otherSceneHasFocus = !Game.IsActive;
            bool coveredByOtherScene = false;

            // 一番上のシーンから順に更新する
            while (tempScenes.Count > 0)
            {
                GameScene scene = tempScenes[tempScenes.Count - 1];
                tempScenes.RemoveAt(tempScenes.Count - 1);

                if (IsLanguageChanged)
                {
                    scene.ChangeLanguage();
                }

                scene.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);

                // Example: with scenes [A, B] where B is an active popup, B handles input and
                // marks focus as taken. coveredByOtherScene stays false, so A updates uncovered
                // but receives no input.
                if (scene.SceneState == SceneState.TransitionOn || scene.SceneState == SceneState.Active)
                {
                    // 最初に見つかったアクティブなシーンだけが入力を受け取る
                    if (!otherSceneHasFocus)
                    {
                        scene.HandleInput(gameTime, input);
                        otherSceneHasFocus = true;
                    }

                    // ポップアップでなければ下のシーンは覆われている
                    if (!scene.IsPopup)
                    {
                        coveredByOtherScene = true;
                    }
                }
            }

            if (IsLanguageChanged)
            {
                // Cleared only after the loop, so every scene in this frame's copy has received
                // ChangeLanguage.
                IsLanguageChanged = false;
            }
        }

        /// <summary>
        /// 非表示でないシーンを描画する
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            foreach (GameScene scene in scenes)
            {
                if (scene.SceneState != SceneState.Hidden)
                {
                    scene.Draw(gameTime);
                }
            }
        }

        public void AddScene(GameScene scene)
        {
            scene.SceneManager = this;
            scene.IsExiting = false;

            if (isInitialized)
            {
                scene.Activate();
            }

            scenes.Add(scene);
        }

        public void RemoveScene(GameScene scene)
        {
            if (isInitialized)
            {
                scene.Unload();
            }

            scenes.Remove(scene);
            // Removing the scene from the working copy too means a scene removed during Update is
            // not updated later in that same pass.
            tempScenes.Remove(scene);
        }

        public GameScene[] GetScenes()
        {
            // Returns a copy, so callers can iterate it while scenes are added or removed.
            return scenes.ToArray();
        }

        /// <summary>
        /// 画面全体を黒で半透明に塗りつぶす
        /// </summary>
        public void FadeBackBufferToBlack(float alpha)
        {
            spriteBatch.Begin();
            // Alpha scales the whole colour, so 0.5 gives half-transparent black over the entire
            // viewport.
            spriteBatch.Draw(blankTexture, GraphicsDevice.Viewport.Bounds, Color.Black * alpha);
            spriteBatch.End();
        }

        public void Deactivate()
        {
        }

        public bool Activate()
        {
            return false;
        }

        public void DrawTextToScreen(string text)
        {
            // Defaults to x = 10 and half the viewport height, using integer division.
            DrawTextToScreen(text, new Vector2(10, GraphicsDevice.Viewport.Height / 2));
        }

        public void DrawTextToScreen(string text, Vector2 pos)
        {
            spriteBatch.Begin();
            spriteBatch.DrawString(fonts["menufont_14"], text, pos, Color.White);
            spriteBatch.End();
        }
    }
}
