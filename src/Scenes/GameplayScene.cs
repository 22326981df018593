/*
 * Runs the battle. Activate builds the terrain, the logic map, the graphics and logic handles and
 * two camera input profiles. It then either places a fresh main tower or rebuilds the main tower
 * and the saved entities from GameData. Each frame, Update advances the logic only while the scene
 * is neither covered nor exiting, and hands over to the game-over menu through LoadingScene once
 * the main tower dies. HandleInput switches between tower mode and build mode. In build mode a HUD
 * click selects a tower type, and a ground click finds the terrain point by stepping along the
 * camera ray and tries to build there. The static libraries and Points are shared with other
 * scenes, and CreateGameData gives the pause menu a snapshot of the battle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using AotPC.Buildings;
using AotPC.ContentLibraries;
using AotPC.Entities;
using AotPC.Graphics;
using AotPC.Graphics.Cameras;
using AotPC.InputManagement;
using AotPC.InputManagement.InputProfiles;
using AotPC.Logic;
using AotPC.Scenes.Menus;
using AotPC.Settings.Languages;
using AotPC.SoundManagement;
using AotPC.TerrainGeneration;
using AotPC.Utils;
using AotPC.Utils.SaveLoad;
using AotPC.Weapons;

namespace AotPC.Scenes
{
    /// <summary>
    /// The battle: terrain, sky, towers and enemies, the tower camera and the build mode. A new
    /// game starts on GameConstants.HeightMap; a loaded one comes back from its GameData.
    /// </summary>
    class GameplayScene : GameScene
    {
        /// <summary>
        /// Content libraries shared by every scene; MainMenu takes its music from
        /// soundTrackLibrary. Activate takes the first entry of the "Skydome" model and texture
        /// lookups and of the "Squaretower1" image lookup.
        /// </summary>
        public static SoundLibrary<SoundEffect> sfxLibrary = new SoundLibrary<SoundEffect>();
        public static SoundLibrary<Song> soundTrackLibrary = new SoundLibrary<Song>();
        public static ModelLibrary<Model> modelLibrary = new ModelLibrary<Model>();
        public static TextureLibrary<Texture2D> textureLibrary = new TextureLibrary<Texture2D>();
        public static TextureLibrary<Texture2D> imageLibrary = new TextureLibrary<Texture2D>();

        /// <summary>
        /// Enemies killed in the running battle.
        /// </summary>
        public static int Points;

        /// <summary>
        /// Null for a new game; set only by the loading constructor and read only in Activate.
        /// </summary>
        private GameData gameData;
        private Terrain terrain;
        /// <summary>
        /// Indexed [x, y] by the tile that CoordinatesConverter.WorldToMatrix gives; TryPlaceTower
        /// reads Buildable and PositionOfCenter from it.
        /// </summary>
        private MapTile[,] logicMap;
        private GraphicsHandle graphicsHandle;
        private LogicHandle logicHandle;
        private InputProfileManager inputProfileManager;
        /// <summary>
        /// Kept apart from the manager so tower-mode input can change which tower this camera
        /// profile follows.
        /// </summary>
        private TowerCameraInputProfile towerProfile;
        /// <summary>
        /// Ends the battle when it dies; Tab falls back to it when the followed tower is dead, and
        /// M returns to it.
        /// </summary>
        private Tower mainTower;
        private BuildHud buildHud;
        /// <summary>
        /// True while the build camera profile is current; only F1 and F2 change it, and it also
        /// keeps the cursor visible.
        /// </summary>
        private bool buildMode;
        /// <summary>
        /// Toggled by Space in build mode and not reset on leaving, so the HUD comes back as it was
        /// left; it gates both drawing and HUD clicks.
        /// </summary>
        private bool showBuildHud = true;
        /// <summary>
        /// The single highlighted HUD element; a ground click tries to build only while this is
        /// non-null.
        /// </summary>
        private HudElement selectedElement;

        internal LogicHandle LogicHandle
        {
            get { return logicHandle; }
        }

        internal MapTile[,] LogicMap
        {
            get { return logicMap; }
        }

        /// <summary>
        /// New game: half-second slide on and off.
        /// </summary>
        public GameplayScene()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Continues a saved game; this() supplies the same transition times.
        /// </summary>
        public GameplayScene(GameData gameData)
            : this()
        {
            this.gameData = gameData;
        }

        /// <summary>
        /// Builds the battle: terrain and sky, logic map, graphics and logic, cameras, the main
        /// tower, the spawner, and the saved entities of a loaded game.
        /// </summary>
        public override void Activate()
        {
            // Runs ChangeLanguage before anything below is built.
            base.Activate();
            Game game = SceneManager.Game;
            ContentManager content = game.Content;
            GraphicsDevice gd = game.GraphicsDevice;

            // Points is static, so it is zeroed before a possible load; a new game never inherits
            // the last battle's score.
            Points = 0;
            if (gameData != null)
            {
                // These globals are overwritten before the terrain is loaded below, so the terrain
                // comes from the saved map.
                GameConstants.HeightMap = gameData.HeightMap;
                GameConstants.Difficulty = gameData.Difficulty;
                Points = gameData.Points;
            }

            // One shader effect, shared by the terrain and graphicsHandle.
            Effect shader = content.Load<Effect>(GameConstants.Shader);
            terrain = TerrainGenerator.LoadMapFromImageWithTexture(content, game, gd, shader);
            terrain.MakeSkyDrawable(modelLibrary.GetModels("Skydome")[0], textureLibrary.GetTextures("Skydome")[0]);
            // Derived from the finished terrain; ThreatMap and EntityTracker both wrap this same
            // map.
            logicMap = LogicMapGenerator.GenerateLogicalMap(terrain);
            graphicsHandle = new GraphicsHandle(terrain, shader);
            logicHandle = new LogicHandle(terrain, graphicsHandle, new ThreatMap(logicMap), new EntityTracker(logicMap));

            // Both profiles are registered before one is made current; the build camera starts at
            // (0, 40, 40) looking at the origin.
            inputProfileManager = new InputProfileManager();
            towerProfile = new TowerCameraInputProfile(terrain, new MainTowerCamera(gd.Viewport));
            inputProfileManager.Profiles.Add(Profile.TOWER_CAMERA_PROFILE, towerProfile);
            inputProfileManager.Profiles.Add(Profile.BUILD_CAMERA_PROFILE,
                new BuildCameraInputProfile(new BuildCamera(gd.Viewport, new Vector3(0, 40, 40), Vector3.Zero)));
            inputProfileManager.SetCurrentProfile(Profile.TOWER_CAMERA_PROFILE);

            if (gameData == null)
            {
                // New game: the main tower stands at the world origin with a MainCannon, and the
                // spawner is set up from the logic map alone.
                mainTower = new MainTower(Vector2.Zero, new MainCannon());
                logicHandle.SetupMainTower(mainTower, inputProfileManager);
                logicHandle.setupSpawner(logicMap);
            }
            else
            {
                // A loaded game treats the first saved building as the main tower, so the save
                // depends on GetBuildings listing it first. The order here is main tower, then the
                // other entities, then the spawner with its saved state.
                mainTower = (Tower)EntityCreator.CreateEntity(gameData.Buildings.First.Value);
                logicHandle.SetupMainTower(mainTower, inputProfileManager);
                logicHandle.LoadEntities(gameData);
                logicHandle.setupSpawner(logicMap, gameData);
            }

            buildHud = new BuildHud(game, imageLibrary.GetTextures("Squaretower1")[0]);
            // The error text sits 60 pixels above the bottom edge, for example at y = 660 on a
            // 720-pixel-high viewport.
            buildHud.ErrorMessagePosition = new Vector2(20, gd.Viewport.Height - 60);
        }

        public override void Unload()
        {
            // Brings the cursor back, since Update hides it in tower mode.
            SceneManager.Game.IsMouseVisible = true;
        }

        /// <summary>
        /// The battle goes on only while no other scene covers it; it ends when the main tower
        /// falls.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            // Called first so the slide on or off keeps moving even while the battle itself is
            // paused.
            base.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);
            // The cursor is shown in build mode, or while another scene covers or holds focus; in
            // tower mode it stays hidden.
            SceneManager.Game.IsMouseVisible = buildMode || coveredByOtherScene || otherSceneHasFocus;

            // Exiting includes the game-over load below: ExitScene has set IsExiting, so this
            // return keeps the load from firing again while the scene slides off.
            if (coveredByOtherScene || IsExiting)
            {
                return;
            }

            logicHandle.Update(gameTime);

            // Checked after the logic step, so a tower killed this frame ends the game this frame;
            // the load is fast, so no loading text appears.
            if (!mainTower.BuildingLogic.isAlive())
            {
                SoundManager.StopSong();
                LoadingScene.Load(SceneManager, false, new BackgroundScene(), new GameOverMenu());
            }
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            if (input.IsNewKeyPressed(Keys.Escape))
            {
                // The snapshot is taken at the moment of pausing; the return skips camera and
                // build input on the Escape frame.
                SceneManager.AddScene(new PauseMenu(CreateGameData()));
                return;
            }

            // If F1 or F2 flips the mode in the handlers, buildMode differs from this value and
            // the camera input below is skipped for that frame.
            bool wasBuildMode = buildMode;
            if (buildMode)
            {
                HandleBuildInput(input);
            }
            else
            {
                HandleTowerInput(input);
            }
            // The frame that leaves build mode still holds the build mode's mouse, which would
            // turn the tower camera.
            if (buildMode == wasBuildMode)
            {
                InputProfileManager.CurrentProfile.HandleInput(gameTime, input, terrain);
            }
        }

        private void HandleTowerInput(InputState input)
        {
            // Saving takes every tower out of player control; the player's tower gets it back here.
            TowerL towerLogic = (TowerL)towerProfile.Tower.BuildingLogic;
            if (!towerLogic.isControlledByPlayer())
            {
                towerLogic.TogglePlayerControl();
            }

            if (input.IsNewKeyPressed(Keys.Tab))
            {
                // When the followed tower is dead, Tab goes back to the main tower instead of
                // asking the logic for the next tower.
                towerProfile.Tower = towerLogic.isAlive() ? logicHandle.GetNextTower(towerProfile.Tower) : mainTower;
            }
            if (input.IsNewKeyPressed(Keys.M))
            {
                // Checked after Tab, so M wins if both are pressed in the same frame.
                towerProfile.Tower = mainTower;
            }
            if (input.IsNewKeyPressed(Keys.F1))
            {
                buildMode = true;
                // The camera that picking uses switches here too.
                inputProfileManager.SetCurrentProfile(Profile.BUILD_CAMERA_PROFILE);
            }
        }

        private void HandleBuildInput(InputState input)
        {
            if (input.IsNewKeyPressed(Keys.F2))
            {
                buildMode = false;
                inputProfileManager.SetCurrentProfile(Profile.TOWER_CAMERA_PROFILE);
                Viewport viewport = SceneManager.GraphicsDevice.Viewport;
                // The cursor is recentred on leaving build mode, for example to (640, 360) on a
                // 1280×720 viewport, so the tower camera does not start from wherever the cursor
                // was left.
                Mouse.SetPosition(viewport.Width / 2, viewport.Height / 2);
                // Returning here ignores any click in the frame that leaves build mode.
                return;
            }
            if (input.IsNewKeyPressed(Keys.Space))
            {
                showBuildHud = !showBuildHud;
            }
            if (input.IsNewKeyPressed(Keys.Back))
            {
                SelectElement(null);
            }

            if (showBuildHud)
            {
                // The HUD sees input only while it is shown; no GameTime is passed to it.
                buildHud.HandleInput(null, input);
            }
            MouseState mouse = input.CurrentMouseState;
            // A click counts on release, so holding the button does not repeat it.
            if (input.PreviousMouseState.LeftButton == ButtonState.Pressed && mouse.LeftButton == ButtonState.Released)
            {
                // FindLast takes the last element in the list whose bounds contain the cursor, so
                // the later of two overlapping elements wins. With the HUD hidden, nothing can be
                // hit.
                HudElement clicked = showBuildHud ? buildHud.HudElements.FindLast(e => e.Bounds.Contains(mouse.X, mouse.Y)) : null;
                // A hit on a plain HUD area, one with no Tower, neither selects nor builds; a
                // ground click with nothing selected does nothing.
                if (clicked != null)
                {
                    if (clicked.Tower != null)
                    {
                        SelectElement(clicked);
                    }
                }
                else if (selectedElement != null)
                {
                    TryPlaceTower(new Point(mouse.X, mouse.Y));
                }
            }
        }

        private void SelectElement(HudElement element)
        {
            // The old flag is cleared before the new one is set, so at most one element is
            // selected; null only deselects.
            if (selectedElement != null)
            {
                selectedElement.IsSelected = false;
            }
            selectedElement = element;
            if (element != null)
            {
                element.IsSelected = true;
            }
        }

        /// <summary>
        /// Places a square tower on the tile under the given screen point if it is buildable and
        /// free; otherwise the build HUD tells why.
        /// </summary>
        internal bool TryPlaceTower(Point screenPoint)
        {
            Vector3? ground = PickTerrain(screenPoint);
            // Point.Zero is a placeholder; because of the short-circuit below, the map is indexed
            // only when the ray found ground.
            Point tile = ground.HasValue ? CoordinatesConverter.WorldToMatrix(ground.Value) : Point.Zero;
            if (!ground.HasValue || !logicMap[tile.X, tile.Y].Buildable)
            {
                buildHud.ErrorMessage = GameLanguage.NotBuildable;
                return false;
            }
            // A false result is reported as an occupied tile; the new tower is centred on the
            // tile, with no weapon given.
            if (!logicHandle.AddTowerToMap(new Squaretower1(logicMap[tile.X, tile.Y].PositionOfCenter, null)))
            {
                buildHud.ErrorMessage = GameLanguage.TileOccupied;
                return false;
            }
            // The selection stays, so further clicks place more towers.
            return true;
        }

        /// <summary>
        /// The terrain point under a screen point, found by stepping along the camera ray.
        /// </summary>
        private Vector3? PickTerrain(Point screenPoint)
        {
            // In build mode this is the build camera, because the profile is switched together
            // with buildMode.
            Camera camera = InputProfileManager.CurrentProfile.Camera;
            Viewport viewport = SceneManager.GraphicsDevice.Viewport;
            // Unprojecting at depth 0 and 1 gives the ray's points on the near and far planes,
            // with no world transform.
            Vector3 near = viewport.Unproject(new Vector3(screenPoint.X, screenPoint.Y, 0), camera.ProjectionMatrix, camera.ViewMatrix, Matrix.Identity);
            Vector3 far = viewport.Unproject(new Vector3(screenPoint.X, screenPoint.Y, 1), camera.ProjectionMatrix, camera.ViewMatrix, Matrix.Identity);
            // 2000 steps of 0.25 units scan 500 units from the near plane; past that the click
            // finds no ground.
            Vector3 step = Vector3.Normalize(far - near) * 0.25f;
            Vector3 point = near;
            for (int i = 0; i < 2000; i++)
            {
                point += step;
                float altitude = terrain.GetAltitude(point);
                // The first sample at or below the surface counts as the hit, so the result may
                // lie up to one step under the ground; a negative altitude never counts.
                if (altitude >= 0 && point.Y <= altitude)
                {
                    return point;
                }
            }
            return null;
        }

        /// <summary>
        /// The state of the running battle for the pause menu's save.
        /// </summary>
        internal GameData CreateGameData()
        {
            // Score and map settings come from the statics and globals this scene has kept
            // current; the entity lists come from the logic.
            GameData data = new GameData();
            data.HeightMap = GameConstants.HeightMap;
            data.Points = Points;
            data.Difficulty = GameConstants.Difficulty;
            data.Buildings = logicHandle.GetBuildings();
            data.Enemies = logicHandle.GetEnemies();
            data.Projectiles = logicHandle.GetProjectiles();
            data.SpawnData = logicHandle.getSpawnData();
            data.MaxEnemies = logicHandle.getMaxEnemies();
            return data;
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice gd = SceneManager.GraphicsDevice;
            // SpriteBatch leaves its own device states behind, so each frame the 3D pass first
            // sets opaque blending, depth testing, culling and wrapping samplers for slots 0 and
            // 1.
            gd.BlendState = BlendState.Opaque;
            gd.DepthStencilState = DepthStencilState.Default;
            gd.RasterizerState = RasterizerState.CullCounterClockwise;
            gd.SamplerStates[0] = SamplerState.LinearWrap;
            gd.SamplerStates[1] = SamplerState.LinearWrap;

            terrain.Draw(gameTime);
            graphicsHandle.Draw(gameTime, gd);

            SpriteBatch spriteBatch = SceneManager.SpriteBatch;
            spriteBatch.Begin();
            // The HUD is drawn only in build mode with the HUD shown; the score is drawn in both
            // modes.
            if (buildMode && showBuildHud)
            {
                buildHud.Draw(SceneManager, gameTime);
            }
            // The localized label is followed by ": " and the number, for example the label then
            // ": 12".
            spriteBatch.DrawString(SceneManager.Fonts["menufont_20"], GameLanguage.Points + ": " + Points, new Vector2(20, 20), Color.White);
            spriteBatch.End();

            if (TransitionPosition > 0)
            {
                // The fade follows the transition, so halfway through a half-second slide the
                // screen is half darkened.
                SceneManager.FadeBackBufferToBlack(TransitionPosition);
            }
        }
    }
}
