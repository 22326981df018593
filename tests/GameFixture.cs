using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using AotPC.InputManagement;
using AotPC.Logic;
using AotPC.Scenes;
using AotPC.TerrainGeneration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AotPC.Tests
{
    /// <summary>
    /// The real game, started once, on a thread of its own that holds its OpenGL context; tests
    /// hand it their work.
    /// </summary>
    public class GameFixture : IDisposable
    {
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private readonly Thread thread;

        public global::AotPC.AotPC Game { get; private set; }

        public GameFixture()
        {
            thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
                Game.Dispose();
            });
            thread.Start();
            Run(() =>
            {
                Game = new global::AotPC.AotPC();
                Game.RunOneFrame();
            });
        }

        /// <summary>
        /// Runs the action on the game's thread and passes on what it throws.
        /// </summary>
        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            done.Wait();
            error?.Throw();
        }

        /// <summary>
        /// Lets the game run the given number of frames.
        /// </summary>
        public void Frames(int count)
        {
            Run(() => { for (int i = 0; i < count; i++) Game.Tick(); });
        }

        /// <summary>
        /// The scene of the given type nearest the top, or null.
        /// </summary>
        public T Top<T>() where T : GameScene
        {
            T found = null;
            Run(() => found = Array.FindLast(Game.SceneManager.GetScenes(), s => s is T) as T);
            return found;
        }

        /// <summary>
        /// One frame's input, with the keys held now and in the frame before.
        /// </summary>
        public static InputState Input(Microsoft.Xna.Framework.Input.Keys[] now, Microsoft.Xna.Framework.Input.Keys[] before)
        {
            InputState input = new InputState();
            input.CurrentKeyboardState = new Microsoft.Xna.Framework.Input.KeyboardState(now);
            input.PreviousKeyboardState = new Microsoft.Xna.Framework.Input.KeyboardState(before);
            return input;
        }

        /// <summary>
        /// The logic map that the game makes of a terrain with these heights (square, its side a
        /// multiple of 4); the game's map sizes are put back afterwards.
        /// </summary>
        public static MapTile[,] LogicMapOf(float[,] heights)
        {
            int mapSize = GameConstants.MapSize, logicMapSize = GameConstants.LogicMapSize;
            double boundary = GameConstants.NoMansBoundary;
            GameConstants.MapSize = heights.GetLength(0);
            try
            {
                return LogicMapGenerator.GenerateLogicalMap(new Terrain(null, null, heights, null, null, null));
            }
            finally
            {
                GameConstants.MapSize = mapSize;
                GameConstants.LogicMapSize = logicMapSize;
                GameConstants.NoMansBoundary = boundary;
            }
        }

        public static GameTime Time(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        public void Dispose()
        {
            work.CompleteAdding();
            thread.Join();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
