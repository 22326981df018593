/*
 * Drives a battle on map 1 inside the running game. Start loads the battle through LoadingScene
 * and lets 60 frames pass. Each test then works on the scene's LogicHandle and LogicMap on the
 * game's thread through game.Run, and End loads the main menu again and clears the static points.
 * Input builds one frame of keys and left-button states with the mouse at the screen centre,
 * AddEnemy puts an enemy straight into the logic, and Run steps the logic at 60 updates a second
 * until a condition holds. The threat-direction test builds its own flat terrain instead of a
 * battle.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AotPC.Buildings;
using AotPC.Enemies;
using AotPC.Graphics.Cameras;
using AotPC.InputManagement;
using AotPC.Interfaces;
using AotPC.Logic;
using AotPC.Props;
using AotPC.Scenes;
using AotPC.Scenes.Menus;
using AotPC.SoundManagement;
using AotPC.Utils;
using AotPC.Utils.SaveLoad;
using Xunit;

namespace AotPC.Tests
{
    /// <summary>
    /// The battle of a new game on map 1, built by the game itself: cannon, enemies, tower AI and
    /// switching towers.
    /// </summary>
    [Collection("Game")]
    public class BattleTests
    {
        /// <summary>
        /// Shared empty key set. Input passes it as the keys of the frame before, so every key
        /// given reads as newly pressed.
        /// </summary>
        private static readonly Keys[] none = { };
        private readonly GameFixture game;

        public BattleTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// The height map constant is set to map 1 on the game's thread and put back only after the
        /// 60 frames have run, so the battle is built on map 1 while the value seen elsewhere ends
        /// up as it was.
        /// </summary>
        private GameplayScene Start()
        {
            string heightMap = GameConstants.HeightMap;
            game.Run(() =>
            {
                GameConstants.HeightMap = GameConstants.HeightMap1;
                LoadingScene.Load(game.Game.SceneManager, true, new GameplayScene());
            });
            game.Frames(60);
            GameConstants.HeightMap = heightMap;
            return game.Top<GameplayScene>();
        }

        /// <summary>
        /// Returns to the background and main menu the way the game does and waits 60 frames.
        /// Points is static and outlives the scene, so it is zeroed here for the next count to
        /// start at 0.
        /// </summary>
        private void End()
        {
            game.Run(() => LoadingScene.Load(game.Game.SceneManager, false, new BackgroundScene(), new MainMenu()));
            game.Frames(60);
            GameplayScene.Points = 0;
        }

        /// <summary>
        /// Keys and the left button held before and now, the mouse at the screen centre or moved
        /// down from it.
        /// </summary>
        private InputState Input(Keys[] keys, bool before, bool now, int down = 0)
        {
            InputState input = GameFixture.Input(keys, none);
            Viewport v = game.Game.GraphicsDevice.Viewport;
            input.PreviousMouseState = new MouseState(v.Width / 2, v.Height / 2, 0, before ? ButtonState.Pressed : ButtonState.Released, 0, 0, 0, 0);
            // Only the current position moves: with down = 300 the frame before has the cursor at
            // the centre and this frame has it 300 pixels lower, a downward move of 300.
            input.CurrentMouseState = new MouseState(v.Width / 2, v.Height / 2 + down, 0, now ? ButtonState.Pressed : ButtonState.Released, 0, 0, 0, 0);
            return input;
        }

        private static void AddEnemy(LogicHandle logic, EnemyL enemy)
        {
            // LoadEntities takes a whole GameData. This one carries only the enemy, with empty
            // projectile and building lists rather than null ones, and no map or spawner data.
            logic.LoadEntities(new GameData { Enemies = new LinkedList<ISaveLogic>(new[] { enemy }), Projectiles = new LinkedList<ISaveLogic>(), Buildings = new LinkedList<ISaveLogic>() });
        }

        /// <summary>
        /// Steps the logic in frames of 1/60 s, checking the condition before each step, at most
        /// 3000 times, which is 50 seconds of game time. If the condition never holds it returns
        /// quietly and the assertions that follow report the failure.
        /// </summary>
        private static void Run(LogicHandle logic, System.Func<bool> until)
        {
            for (int i = 0; i < 3000 && !until(); i++)
            {
                logic.Update(GameFixture.Time(1 / 60.0));
            }
        }

        [Fact]
        public void NewGameBuildsBattleAroundMainTowerWithShader()
        {
            GameplayScene scene = Start();
            game.Run(() =>
            {
                Tower main = scene.LogicHandle.GetMainTower();
                // WorldToMatrix turns the tower's world position into logic-map indices, so
                // Assert.Same ties the tower's logic to the very tile object it stands on.
                Point tile = CoordinatesConverter.WorldToMatrix(main.BuildingLogic.getPosition());
                Assert.IsType<MainTower>(main);
                Assert.Same(main.BuildingLogic, scene.LogicMap[tile.X, tile.Y].Tower);
                Assert.Contains(main.BuildingLogic, scene.LogicHandle.GetBuildings());

                // Every technique and parameter named below must be present in the effect loaded
                // through the content manager.
                Effect shader = game.Game.Content.Load<Effect>(GameConstants.Shader);
                Assert.All(new[] { "Ground", "Sky", "TexturedNoShading", "Billboard" }, t => Assert.NotNull(shader.Techniques[t]));
                Assert.All(new[] { "xWorld", "xView", "xProjection", "xTexture", "xCliff", "xHeightmap", "xFade" }, p => Assert.NotNull(shader.Parameters[p]));
            });
            End();
        }

        [Fact]
        public void FiredCannonballExplodesWhereItLandsAndKillsEnemyThere()
        {
            GameplayScene scene = Start();
            game.Run(() =>
            {
                LogicHandle logic = scene.LogicHandle;
                // One shot is a frame with the button held for charge seconds, then a frame of
                // release with no time, which fires. The newest projectile is taken as the shot,
                // and the logic runs until it reports a hit.
                System.Func<double, ProjectileL> fire = charge =>
                {
                    scene.HandleInput(GameFixture.Time(charge), Input(none, true, true));
                    scene.HandleInput(GameFixture.Time(0), Input(none, true, false));
                    ProjectileL shot = (ProjectileL)logic.GetProjectiles().Last();
                    Run(logic, shot.hasHit);
                    return shot;
                };
                // No button and the mouse 300 pixels below the centre turn the cannon downward
                // before either shot.
                scene.HandleInput(GameFixture.Time(1), Input(none, false, false, 300));
                // Aimed down as far as it goes; charged far past full, the power stops at 4, which
                // 1.5 s of charging reaches.
                Vector3 hit = fire(10).Position3D;
                // near lies 1 unit from the landing point along X and far lies 4.5 units along Z,
                // so the blast must reach past 1 unit but not 4.5.
                EnemyL near = new HammerGuyL("HammerGuy", new Vector2(hit.X + 1, hit.Z), Vector2.Zero);
                EnemyL far = new HammerGuyL("HammerGuy", new Vector2(hit.X, hit.Z + 4.5f), Vector2.Zero);
                AddEnemy(logic, near);
                AddEnemy(logic, far);
                ProjectileL ball = fire(1.5);
                Assert.IsType<CannonballL>(ball);
                // Landing on the same point as the 10 s shot shows that 1.5 s of charge already
                // gives full power.
                Assert.Equal(hit, ball.Position3D);
                Assert.False(near.isAlive());
                Assert.True(far.isAlive());
                // Only near scores; the first shot had no enemy to hit, and Points must start at 0
                // for this count.
                Assert.Equal(1, GameplayScene.Points);
            });
            End();
        }

        [Fact]
        public void EnemyWalksToTowerAndHitsItUntilTheTowerAIKillsIt()
        {
            GameplayScene scene = Start();
            // Difficulty is static game state, saved here and put back in the finally block so a
            // failing assertion does not leave Hard set.
            int difficulty = GameConstants.Difficulty;
            // On Hard a lone HammerGuy lives long enough under the tower's arrows to walk the three tiles up to it.
            GameConstants.Difficulty = 2;
            try
            {
                game.Run(() =>
                {
                    LogicHandle logic = scene.LogicHandle;
                    Point centre = CoordinatesConverter.WorldToMatrix(Vector2.Zero);
                    // The centre tile holds the world origin; the tower goes three tiles along X
                    // from it and the enemy six, three tiles beyond the tower.
                    Tower tower = new Squaretower1(scene.LogicMap[centre.X + 3, centre.Y].PositionOfCenter, null);
                    Assert.True(logic.AddTowerToMap(tower));
                    EnemyL enemy = new HammerGuyL("HammerGuy", scene.LogicMap[centre.X + 6, centre.Y].PositionOfCenter, Vector2.Zero);
                    AddEnemy(logic, enemy);
                    // One that leaves the map is gone without a point.
                    AddEnemy(logic, new HammerGuyL("HammerGuy", new Vector2(GameConstants.MapSize, 0), Vector2.Zero));
                    Run(logic, () => !enemy.isAlive());
                    Assert.Equal(1, GameplayScene.Points);
                    // A tower that was hit falls to what is left of its full health.
                    tower.BuildingLogic.takeDamage(GameConstants.baseHealthTowers[GameConstants.Difficulty] - 1);
                    // It falls only if the enemy's hits had already taken at least one point off
                    // its full health.
                    Assert.False(tower.BuildingLogic.isAlive());
                });
            }
            finally
            {
                GameConstants.Difficulty = difficulty;
            }
            End();
        }

        [Fact]
        public void EnemyOnEvenThreatTakesTheTileItHeadsForInAllEightDirections()
        {
            // A flat 32 by 32 terrain, all at height 1, where tile [3, 3] of the logic map has a
            // neighbour on every side.
            float[,] heights = new float[32, 32];
            for (int x = 0; x < 32; x++)
                for (int y = 0; y < 32; y++)
                    heights[x, y] = 1f;
            MapTile tile = GameFixture.LogicMapOf(heights)[3, 3];
            for (int k = 0; k < 8; k++)
            {
                // Headings go round in steps of 45 degrees: k = 1 gives (0.707, 0.707), which only
                // the diagonal neighbour's normalized offset matches, and k = 2 gives (0, 1).
                Vector2 heading = new Vector2((float)System.Math.Cos(k * MathHelper.PiOver4), (float)System.Math.Sin(k * MathHelper.PiOver4));
                Vector2 step = Vector2.Normalize(tile.getHighestThreatNeighbour(heading).PositionOfCenter - tile.PositionOfCenter);
                // Neighbouring directions differ by about 0.77 in this distance, so the 0.01 limit
                // accepts only the tile straight along the heading.
                Assert.True(Vector2.Distance(heading, step) < 0.01f, heading + " went " + step);
            }
        }

        [Fact]
        public void PositionalSoundPansToTheSideItComesFrom()
        {
            GameplayScene scene = Start();
            game.Run(() =>
            {
                Camera camera = InputProfileManager.CurrentProfile.Camera;
                camera.Yaw = MathHelper.PiOver2;
                // UpdateCamera rebuilds the view matrix from the new yaw. The inverse of a view
                // matrix is the camera's world transform, so its Right is the camera's right in
                // world space.
                camera.UpdateCamera();
                Vector3 right = Matrix.Invert(camera.ViewMatrix).Right;
                Vector2 at = new Vector2(camera.Position.X, camera.Position.Z);
                // A point 30 units to the camera's right on the ground plane, built from the X and
                // Z of that vector and measured from the camera's own X and Z.
                Vector2 side = 30 * Vector2.Normalize(new Vector2(right.X, right.Z));
                // SoundManager keeps the played instance in a private static field, read by
                // reflection after each call to check its pan.
                FieldInfo played = typeof(SoundManager).GetField("soundInstance", BindingFlags.NonPublic | BindingFlags.Static);
                SoundEffect sound = GameplayScene.sfxLibrary.GetSounds("Arrow")[0];
                SoundManager.Play3DSoundEffect(sound, at + side, GameConstants.MapSize);
                // Pan runs from -1 at the left to 1 at the right, so the sound on the camera's
                // right must pan clearly right and the one on its left clearly left.
                Assert.True(((SoundEffectInstance)played.GetValue(null)).Pan > 0.5f);
                SoundManager.Play3DSoundEffect(sound, at - side, GameConstants.MapSize);
                Assert.True(((SoundEffectInstance)played.GetValue(null)).Pan < -0.5f);
            });
            End();
        }

        [Fact]
        public void TowerShootsTargetInRangeOncePerReloadAndFallingTakesItsThreatAway()
        {
            GameplayScene scene = Start();
            game.Run(() =>
            {
                LogicHandle logic = scene.LogicHandle;
                MapTile[,] map = scene.LogicMap;
                // The threat of every tile before the tower is added, in the map's element order,
                // to compare after the tower falls.
                int[] threat = map.Cast<MapTile>().Select(t => t.getThreatValue()).ToArray();
                Point centre = CoordinatesConverter.WorldToMatrix(Vector2.Zero);
                Tower tower = new Squaretower1(map[centre.X + 3, centre.Y].PositionOfCenter, null);
                logic.AddTowerToMap(tower);
                TowerL towerLogic = (TowerL)tower.BuildingLogic;

                // A target eight tiles along X is five tiles from the tower and is refused; one at
                // seven, four tiles away, is taken, so the range lies between the two.
                towerLogic.setTarget(new HammerGuyL("HammerGuy", map[centre.X + 8, centre.Y].PositionOfCenter, Vector2.Zero));
                Assert.False(towerLogic.hasTarget());
                EnemyL enemy = new HammerGuyL("HammerGuy", map[centre.X + 7, centre.Y].PositionOfCenter, Vector2.Zero);
                towerLogic.setTarget(enemy);
                Assert.True(towerLogic.hasTarget());
                // TowerReload is in milliseconds. attack adds up the elapsed time it is given: 0.1
                // s short of the reload fires nothing, and the next 0.1 s completes it and adds
                // one projectile.
                double reload = GameConstants.TowerReload[GameConstants.Difficulty] / 1000.0;
                int shots = logic.GetProjectiles().Count;
                towerLogic.attack(GameFixture.Time(reload - 0.1));
                Assert.Equal(shots, logic.GetProjectiles().Count);
                towerLogic.attack(GameFixture.Time(0.1));
                Assert.Equal(shots + 1, logic.GetProjectiles().Count);
                enemy.takeDamage(int.MaxValue);
                // The target's death alone clears it, with no call on the tower in between.
                Assert.False(towerLogic.hasTarget());

                towerLogic.takeDamage(int.MaxValue);
                // A zero-length Update is enough for the logic to take the fallen tower off its
                // tile and its threat off the map, back to the snapshot.
                logic.Update(GameFixture.Time(0));
                Assert.Equal(threat, map.Cast<MapTile>().Select(t => t.getThreatValue()));
                Assert.Null(map[centre.X + 3, centre.Y].Tower);
            });
            End();
        }

        [Fact]
        public void TabCyclesTowersMReturnsToMainAndSquareTowerShootsPlayerArrows()
        {
            GameplayScene scene = Start();
            game.Run(() =>
            {
                LogicHandle logic = scene.LogicHandle;
                Tower main = logic.GetMainTower();
                Point centre = CoordinatesConverter.WorldToMatrix(Vector2.Zero);
                Tower square = new Squaretower1(scene.LogicMap[centre.X + 3, centre.Y].PositionOfCenter, null);
                logic.AddTowerToMap(square);
                // Each Input with Tab is a frame with Tab held now and not before, a fresh press
                // every time.
                Keys[] tab = { Keys.Tab };

                // With the main tower and one square tower, Tab moves control from the main tower
                // to the square one.
                scene.HandleInput(GameFixture.Time(0), Input(tab, false, false));
                Assert.True(square.BuildingLogic.isControlledByPlayer());
                Assert.False(main.BuildingLogic.isControlledByPlayer());
                // Button held before and released now, with no charge time, fires the square
                // tower's player arrow.
                scene.HandleInput(GameFixture.Time(0), Input(none, true, false));
                Assert.IsType<PlayerArrowL>(logic.GetProjectiles().Last());

                // A second Tab wraps round to the main tower, as there are only two.
                scene.HandleInput(GameFixture.Time(0), Input(tab, false, false));
                Assert.True(main.BuildingLogic.isControlledByPlayer());
                scene.HandleInput(GameFixture.Time(0), Input(tab, false, false));
                // Tab hands control to the square tower, then M takes it back to the main tower.
                scene.HandleInput(GameFixture.Time(0), Input(new[] { Keys.M }, false, false));
                Assert.True(main.BuildingLogic.isControlledByPlayer());
                Assert.False(square.BuildingLogic.isControlledByPlayer());

                // A fallen tower fires no more, and TAB leaves it for the main tower.
                scene.HandleInput(GameFixture.Time(0), Input(tab, false, false));
                square.BuildingLogic.takeDamage(int.MaxValue);
                logic.Update(GameFixture.Time(0));
                // The count is taken after the update, so only the click could add a shot.
                int shots = logic.GetProjectiles().Count;
                scene.HandleInput(GameFixture.Time(0), Input(none, true, false));
                Assert.Equal(shots, logic.GetProjectiles().Count);
                scene.HandleInput(GameFixture.Time(0), Input(tab, false, false));
                Assert.True(main.BuildingLogic.isControlledByPlayer());
            });
            End();
        }
    }
}
