/*
 * Shows the high-score table as a menu with one back entry, and loads and saves that table by
 * binary serialization in HighScores/HighScore.hsc. The table is static and is loaded on the first
 * Activate. Each Activate rebuilds a grid of three columns (name, kills, date) from it. Each Draw
 * repositions the grid so it slides with the scene transition, then draws the menu and the cells
 * in their own sprite batch. Deserialization goes through HighScoreBinder, which refuses any type
 * outside its allowed set.
 */
#region using statements

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using AotPC.Scenes.Information;
using AotPC.Settings.Languages;
using AotPC.Utils.SaveLoad;
using Microsoft.Xna.Framework;

using System.IO;
using System.Diagnostics;

#endregion

namespace AotPC.Scenes.Menus
{
    class HighScoreMenu : MenuScene
    {
        /// <summary>
        /// Shared by all instances and exposed through HighScore; it stays null until
        /// CheckForHighScoreData runs.
        /// </summary>
        private static HighScore highScore;
        private MenuEntry backEntry;

        private TextEntry[,] textEntries;

        #region Properties

        public static HighScore HighScore
        {
            get { return highScore; }
        }

        #endregion

        #region Constructors

        public HighScoreMenu() : base(GameLanguage.HighScore)
        {
            // The text starts empty, and ChangeLanguage sets it.
            backEntry = new MenuEntry("");

            backEntry.SelectedFirst += OnCancel;

            MenuEntries.Add(backEntry);
        }

        #endregion

        public override void Activate()
        {
            base.Activate();
            // The file is read only once per run; later activations reuse the table already in
            // memory, including any changes made to it since.
            if (highScore == null)
                CheckForHighScoreData();

            textEntries = new TextEntry[highScore.Size, 3];
            for (int i = 0; i < textEntries.GetLength(0); i++)
            {
                // Rows with a null name are empty slots. They get blank cells so the draw loop
                // never reaches a null entry.
                if (highScore.Name(i) != null)
                {
                    textEntries[i, 0] = new TextEntry(highScore.Name(i));
                    textEntries[i, 1] = new TextEntry(highScore.Kill(i).ToString());
                    textEntries[i, 2] = new TextEntry(highScore.Date(i));
                }
                else
                {
                    textEntries[i, 0] = new TextEntry("");
                    textEntries[i, 1] = new TextEntry("");
                    textEntries[i, 2] = new TextEntry("");
                }
            }
        }

        protected override void UpdateMenuEntryLocations(bool displaceLastEntry)
        {
            base.UpdateMenuEntryLocations(displaceLastEntry);

            // The back entry sits at two thirds of the viewport height and keeps the X chosen by
            // the base layout; for example, a 720-pixel viewport puts it at Y 480.
            Vector2 position = new Vector2(backEntry.Position.X,
                    SceneManager.GraphicsDevice.Viewport.Height * 2 / 3);

            if(IsActive)
            {
                // The clickable bounds are centered vertically on the text and are only refreshed
                // while the scene is active.
                backEntry.Bounds = new Rectangle((int)position.X,
                                                 (int)position.Y - backEntry.GetTextHeight(this) / 2,
                                                 backEntry.GetWidth(this), backEntry.GetHeight(this));
            }
            
            //set the entry's position
            backEntry.Position = position;
        }

        private void UpdateTextEntriesLocations()
        {
            // Squaring the transition position eases the slide. For example, 0.5 gives 0.25, which
            // is 64 pixels to the left while turning on or 128 pixels to the right while turning
            // off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 tableLocation = new Vector2(0.0f, 175);
            
            for (int i = 0; i < textEntries.GetLength(0); i++)
            {
                TextEntry[] te = { textEntries[i, 0], textEntries[i, 1], textEntries[i, 2] };
                for (int j = 0; j < te.Length; j++)
                {
                    TextEntry t = te[j];
                    // Columns are centered at one quarter, one half and three quarters of the
                    // viewport width. For example, a width of 1280 centers them at 320, 640 and
                    // 960, each shifted left by half its text width.
                    tableLocation.X = ((SceneManager.GraphicsDevice.Viewport.Width) * ((j + 1)) / 4) -
                                 t.GetWidth(this) / 2;
                    if (SceneState == SceneState.TransitionOn)
                        tableLocation.X -= transitionOffset * 256;
                    else
                        tableLocation.X += transitionOffset * 512;

                    t.Position = tableLocation;
                }
                // Each row moves down by the height of its name cell, starting 175 pixels from the
                // top.
                tableLocation.Y += te[0].GetHeight(this);
            }
        }

        #region Drawing

        public override void Draw(GameTime gameTime)
        {
            // Positions are set right before drawing because they depend on the transition state,
            // which changes every frame.
            UpdateTextEntriesLocations();
            base.Draw(gameTime);

            var spriteBatch = SceneManager.SpriteBatch;
            spriteBatch.Begin();
            for (int i = 0; i < textEntries.GetLength(0); i++)
                for (int j = 0; j < textEntries.GetLength(1); j++)
                    textEntries[i,j].Draw(this, false, gameTime);
            spriteBatch.End();
        }

        #endregion

        public override void ChangeLanguage()
        {
            MenuTitle = GameLanguage.HighScore;
            backEntry.Text = GameLanguage.Back;

            base.ChangeLanguage();
        }

        public static void CheckForHighScoreData()
        {
            // A missing file, or a SerializationException (including a type the binder refuses),
            // leaves an empty table instead of failing. Other exceptions still propagate, and the
            // stream is closed in finally either way.
            if (File.Exists(@"HighScores/HighScore.hsc"))
            {
                FileStream fs = new FileStream("HighScores/HighScore.hsc", FileMode.Open);
                try
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new HighScoreBinder();
                    highScore = (HighScore)bf.Deserialize(fs);
                }
                catch (SerializationException e)
                {
                    Trace.WriteLine(e.Message);
                    highScore = new HighScore();
                }
                finally
                {
                    fs.Close();
                }
            }
            else
            {
                highScore = new HighScore();
            }
        }

        /// <summary>
        /// Writes the table to the file that CheckForHighScoreData reads.
        /// </summary>
        public static void SaveHighScoreData()
        {
            // Creates the folder if needed; FileMode.Create replaces any earlier file.
            Directory.CreateDirectory("HighScores");
            using (FileStream fs = new FileStream("HighScores/HighScore.hsc", FileMode.Create))
                new BinaryFormatter().Serialize(fs, highScore);
        }

        /// <summary>
        /// Only lets the high score file and the save game bring in the game's own types and simple
        /// data types.
        /// </summary>
        internal sealed class HighScoreBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // A name that cannot be resolved is refused in the same way as a type that is not
                // allowed.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are checked by their element type, so string[] and int[,] pass, but
                // object[] does not.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    // List<T> and LinkedList<T> are the only generic types allowed, and only with
                    // allowed type arguments.
                    if (type.GetGenericTypeDefinition() != typeof(List<>) && type.GetGenericTypeDefinition() != typeof(LinkedList<>))
                        return false;
                    foreach (Type argument in type.GetGenericArguments())
                        if (!IsAllowed(argument))
                            return false;
                    return true;
                }
                // Besides primitives, enums, strings and a few listed framework types, any type
                // from the assembly that defines HighScore is allowed.
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
                       || type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Random)
                       || type.Assembly == typeof(HighScore).Assembly;
            }
        }
    }
}
