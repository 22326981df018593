/*
 * Shows a text-entry menu with a white box in the upper third of the screen, where typed keys
 * appear, and a single entry that accepts the text. HandleInput reads the keyboard each frame and
 * edits inputText. Update keeps that entry grey and unclickable while the text is empty or
 * whitespace, and Draw paints the box and the text. Choosing the entry runs OnCancel, which raises
 * Accepted and then calls the base cancel handler. Activate must run before Draw, because it
 * creates the pixel texture and the box.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AotPC.Settings.Languages;
using AotPC.InputManagement;


namespace AotPC.Scenes.Menus
{
    class InputTextMenu : MenuScene
    {
        string inputText = "";
        MenuEntry backEntry;

        /// <summary>
        /// Event raised when the player accepts the entered text.
        /// </summary>
        public event EventHandler<EventArgs> Accepted;

        public string InputText
        {
            get { return inputText; }
        }

        Rectangle inputField;
        Texture2D pixel;
        Vector2 inputTextPosition;

        /// <summary>
        /// Seconds Backspace has been held since it last erased a character; this drives repeated
        /// deletion.
        /// </summary>
        float timeSinceLastErase = 0.0f;

        public InputTextMenu(string Title)
            : base(Title)
        {
            // The label stays empty until ChangeLanguage assigns it, and SelectedFirst routes the
            // accept action to OnCancel.
            backEntry = new MenuEntry("");
            backEntry.SelectedFirst += OnCancel;

            MenuEntries.Add(backEntry);
        }

        public override void Activate()
        {
            base.Activate();

            CreateInputField();
            // The text sits 5 pixels inside the box's left edge, so this must follow
            // CreateInputField.
            inputTextPosition = new Vector2(inputField.X + 5, inputField.Y);
        }

        private void CreateInputField()
        {
            pixel = new Texture2D(this.SceneManager.GraphicsDevice, 1, 1);
            pixel.SetData(new[] { Color.White });
            // The box starts a third of the way across and a third of the way down, is a third of
            // the screen wide and 30 pixels tall; at 1280x720 that gives x 426, y 240 and width
            // 426.
            inputField = new Rectangle(this.SceneManager.GraphicsDevice.Viewport.Width / 3, this.SceneManager.GraphicsDevice.Viewport.Height / 3, this.SceneManager.GraphicsDevice.Viewport.Width / 3, 30);
        }

        public override void ChangeLanguage()
        {
            backEntry.Text = GameLanguage.Back;

            base.ChangeLanguage();
        }

        protected override void UpdateMenuEntryLocations(bool displaceLastEntry)
        {
            // Base layout always runs with false, and the back entry is then moved to two thirds
            // of the screen height.
            base.UpdateMenuEntryLocations(false);

            Vector2 backPosition = new Vector2(backEntry.Position.X, (this.SceneManager.GraphicsDevice.Viewport.Height * 2) / 3);
            // Click bounds are refreshed only while the menu is active, centred vertically on the
            // text height.
            if (IsActive)
            {
                backEntry.Bounds = new Rectangle((int)backPosition.X,
                    (int)backPosition.Y - backEntry.GetTextHeight(this) / 2,
                    backEntry.GetWidth(this), backEntry.GetHeight(this));
            }
            backEntry.Position = backPosition;
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            base.HandleInput(gameTime, input);
            
            KeyboardState kState = Keyboard.GetState();
            foreach (Keys key in kState.GetPressedKeys())
            {
                if (key == Keys.Back)
                {
                    if (inputText.Length < 1)
                        continue;

                    // A fresh press erases one character at once and restarts the repeat timer.
                    if (input.IsNewKeyPressed(key))
                    {
                        inputText = inputText.Substring(0, inputText.Length - 1);
                        timeSinceLastErase = 0.0f;
                        continue;
                    } 
                        
                    // While the key is held, frame time accumulates and another character goes
                    // once more than 0.15 s has built up; at 60 frames per second that is about
                    // every tenth frame.
                    timeSinceLastErase += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;
                    if (timeSinceLastErase > 0.15f)
                    {
                        inputText = inputText.Substring(0, inputText.Length - 1);
                        timeSinceLastErase = 0.0f;
                    }

                    continue;
                }

                if (input.IsNewKeyPressed(key))
                {
                    string s = key.ToString();
                    // Digit keys are named D0 to D9 or NumPad0 to NumPad9, so only the final digit
                    // is kept; the D key alone has length 1 and passes through unchanged.
                    if ((s.Length == 2 && s.StartsWith("D")) || s.StartsWith("NumPad"))
                        s = s.Substring(s.Length - 1);
                    if (key == Keys.Space)
                        s = " ";

                    // Only one-character results are typed, and the length check runs before
                    // appending, so the text can reach 11 characters.
                    if (s.Length == 1 && inputText.Length <= 10)
                    {
                        /* IT's SHIFT!! */
                        if (input.IsKeyPressed(Keys.LeftShift) || input.IsKeyPressed(Keys.RightShift))
                        {
                            inputText += s;
                            continue;
                        }

                        inputText += s.ToLower();
                    }
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            base.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                if (MenuEntries[i] == backEntry)
                {
                    /* Player should only be able to finish entering name if at least 1 letter has been set */
                    if (string.IsNullOrEmpty(inputText) || string.IsNullOrWhiteSpace(inputText))
                    {
                        MenuEntries[i].IsClickable = false;
                        MenuEntries[i].Color = Color.Gray;
                        MenuEntries[i].FadeColor = Color.Gray;
                        MenuEntries[i].Update(this, false, gameTime);
                        continue;
                    }
                }

                // Selection is forced to the first entry on every pass, so only index 0 can show
                // as selected.
                this.SelectedEntry = 0;
                bool isSelected = IsActive && (i == SelectedEntry);
                
                MenuEntries[i].IsClickable = true;
                MenuEntries[i].Color = Color.White;
                MenuEntries[i].FadeColor = Color.Yellow;

                MenuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Nothing is drawn while the scene transitions off; the box fades with TransitionAlpha
            // while the text stays black.
            if (this.SceneState != SceneState.TransitionOff)
            {
                this.SceneManager.SpriteBatch.Begin();

                this.SceneManager.SpriteBatch.Draw(pixel, inputField, Color.White * TransitionAlpha);
                this.SceneManager.SpriteBatch.DrawString(this.SceneManager.Fonts["menufont_20"], inputText, inputTextPosition, Color.Black);


                this.SceneManager.SpriteBatch.End();
            }
            
        }

        /// <summary>
        /// Blank or whitespace text keeps the menu open and raises nothing.
        /// </summary>
        protected override void OnCancel(object sender, EventArgs e)
        {
            /* Player should only be able to finish entering name if at least 1 letter has been set */
            if (string.IsNullOrEmpty(inputText) || string.IsNullOrWhiteSpace(inputText))
                return;

            // Accepted is raised before the base handler, so listeners can read InputText first.
            if (Accepted != null)
                Accepted(sender, e);
            base.OnCancel(sender, e);
        }
    }
}
