/*
 * Provides the shared behaviour of list menus. It keeps a list of entries and a selected index
 * that keyboard or mouse can change. It lays the entries out so they slide during scene
 * transitions, and draws a title above them. HandleInput hit-tests the mouse against the entry
 * bounds last written by UpdateMenuEntryLocations, which Draw calls every time. Update tells each
 * entry whether it is selected. Subclasses fill MenuEntries and react through the
 * OnSelectEntryFirst, OnSelectEntrySecond and OnCancel hooks.
 */
namespace AotPC.Scenes
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using global::AotPC.InputManagement;

    abstract class MenuScene : GameScene
    {
        private List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        private int selectedEntry = 0;
        public int SelectedEntry
        {
            get { return selectedEntry; }
            set { selectedEntry = value; }
        }

        /// <summary>
        /// True while the mouse, not the keyboard, was the last input that changed. Only then does
        /// hovering move the selection.
        /// </summary>
        private bool mouseMoved = false;
        protected bool MouseMoved
        {
            get { return mouseMoved; }
            set { mouseMoved = value; }
        }

        private String menuTitle;
        protected String MenuTitle
        {
            get { return menuTitle; }
            set { menuTitle = value; }
        }

        InputAction menuUp;
        InputAction menuDown;
        InputAction menuSelectFirst;
        InputAction menuSelectSecond;
        InputAction menuCancel;

        public MenuScene(string menuTitle)
        {
            this.menuTitle = menuTitle;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            menuUp = new InputAction(
                new Keys[] { Keys.Up }, true);
            menuDown = new InputAction(
                new Keys[] { Keys.Down }, true);
            // Enter or Right trigger an entry's first action; Left triggers its second action.
            menuSelectFirst = new InputAction(
                new Keys[] { Keys.Enter, Keys.Right }, true);
            menuSelectSecond = new InputAction(
                new Keys[] { Keys.Left }, true);
            menuCancel = new InputAction(
                new Keys[] { Keys.Escape }, true);
        }

        public override void HandleInput(GameTime gameTime, InputState input)
        {
            MouseState mouse = input.CurrentMouseState;
            MouseState lastMouse = input.PreviousMouseState;
            // Any change in mouse state, including position or buttons, switches the menu to mouse
            // mode.
            if (mouse != lastMouse)
            {
                mouseMoved = true;
            }

            if(mouseMoved)
            {
                Rectangle mouseRectangle = new Rectangle(mouse.X, mouse.Y, 1, 1);
                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    if (mouseRectangle.Intersects(MenuEntries[i].Bounds))
                    {
                        selectedEntry = i;
                        // A click counts when a button was pressed last frame and is released now,
                        // so it fires on release over the hovered entry.
                        if (lastMouse.LeftButton == ButtonState.Pressed &&
                            mouse.LeftButton == ButtonState.Released)
                        {
                            OnSelectEntryFirst(selectedEntry);
                        }
                        if (lastMouse.RightButton == ButtonState.Pressed &&
                            mouse.RightButton == ButtonState.Released)
                        {
                            OnSelectEntrySecond(selectedEntry);
                        }
                    }
                }
            }

            // Any keyboard change leaves mouse mode, so keyboard navigation is not overridden by a
            // pointer resting over another entry.
            if (input.CurrentKeyboardState != input.PreviousKeyboardState)
            {
                mouseMoved = false;
            }

            if (menuUp.Evaluate(input))
            {
                selectedEntry--;
                // Wraps around: with 3 entries, Up from index 0 goes to 2, and Down from index 2
                // goes back to 0.
                if (selectedEntry < 0) selectedEntry = MenuEntries.Count - 1;
            }
            if (menuDown.Evaluate(input))
            {
                selectedEntry++;
                if (selectedEntry >= MenuEntries.Count) selectedEntry = 0;
            }
            if (menuSelectFirst.Evaluate(input))
            {
                OnSelectEntryFirst(selectedEntry);
            }
            if (menuSelectSecond.Evaluate(input))
            {
                OnSelectEntrySecond(selectedEntry);
            }
            if (menuCancel.Evaluate(input))
            {
                OnCancel();
            }
        }

        protected virtual void OnSelectEntryFirst(int entryIndex)
        {
            MenuEntries[entryIndex].OnSelectEntryFirst();
        }

        protected virtual void OnSelectEntrySecond(int entryIndex)
        {
            MenuEntries[entryIndex].OnSelectEntrySecond();
        }

        protected virtual void OnCancel()
        {
            ExitScene();
        }

        /// <summary>
        /// Event-handler overload, so OnCancel can be wired straight to a MenuEntry event, as
        /// PauseMenu does for its resume entry.
        /// </summary>
        protected virtual void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }

        /// <summary>
        /// Places entries top to bottom from y = 175, each one centred horizontally. During
        /// transitions each entry is offset by the square of TransitionPosition: left by up to 256
        /// pixels while transitioning on, and right by up to 512 otherwise. When displaceLastEntry
        /// is true, the last entry is pushed down by one extra entry height.
        /// </summary>
        protected virtual void UpdateMenuEntryLocations(bool displaceLastEntry)
        {
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // start at y = 175; each X value is generated per entry
            Vector2 position = new Vector2(0f, 175f);


            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                position.X = (SceneManager.GraphicsDevice.Viewport.Width)/2 - (menuEntry.GetWidth(this) / 2);

                if (SceneState == SceneState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;

                if ((i == MenuEntries.Count - 1)
                    && displaceLastEntry)
                {
                    position.Y += menuEntry.GetHeight(this);
                }

                menuEntry.Position = position;
                position.Y += menuEntry.GetHeight(this);
                if (IsActive)
                {
                    // Bounds are refreshed only while the scene is active. They start half an
                    // entry height above the entry's position: an entry at y=175 with height 40
                    // gets bounds from y=155 to 195.
                    menuEntry.Bounds = new Rectangle((int)position.X, (int)position.Y - menuEntry.GetHeight(this) * 3 / 2, menuEntry.GetWidth(this), menuEntry.GetHeight(this));
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            base.Update(gameTime, otherSceneHasFocus, coveredByOtherScene);

            // Update each nested MenuEntry object.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // An inactive scene shows no entry as selected.
                bool isSelected = IsActive && (i == selectedEntry);

                MenuEntries[i].Update(this, isSelected, gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // make sure our entries are in the right place before we draw them
            UpdateMenuEntryLocations(true);

            // Grabs the shared device, sprite batch and "menufont_20" font; the font is used for
            // the title only.
            GraphicsDevice graphics = SceneManager.GraphicsDevice;
            SpriteBatch spriteBatch = SceneManager.SpriteBatch;
            SpriteFont font = SceneManager.Fonts["menufont_20"];

            spriteBatch.Begin();

            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            DrawTitle(spriteBatch, font, graphics);

            spriteBatch.End();
        }

        /// <summary>
        /// Centres the title on x and places it at y 80. It rises by up to 100 pixels as the
        /// transition offset grows, and fades with TransitionAlpha. The origin is half the unscaled
        /// text size, so the 1.25 scale grows the text around its centre.
        /// </summary>
        private void DrawTitle(SpriteBatch spriteBatch, SpriteFont font, GraphicsDevice graphics)
        {
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            Vector2 titlePosition = new Vector2(graphics.Viewport.Width / 2, 80);
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(192, 192, 192) * TransitionAlpha;
            float titleScale = 1.25f;

            titlePosition.Y -= transitionOffset * 100;

            spriteBatch.DrawString(font, menuTitle, titlePosition, titleColor, 0,
                                    titleOrigin, titleScale, SpriteEffects.None, 0);
        }
    }
}
