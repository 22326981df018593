/*
 * Shows a page of game controls as two aligned columns, the action on the left and its key or
 * mouse button on the right, with a bottom row of previous, back and next entries that flip
 * between a tower page and a build page. The constructor fills each page's two lists in pairs, so
 * index i of a controls list always belongs with index i of its info list. Two reference fields
 * point at whichever pair is shown, and the title is derived from which list is active. Each Draw
 * first re-lays out the rows, then draws them after the base scene has drawn. Input can come from
 * the mouse or from the arrow, select and cancel keys.
 */
using AotPC.InputManagement;
using Microsoft.Xna.Framework.Input;
using AotPC.Settings.Languages;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Scenes.Information
{
    class ControlsInformation : MenuScene
    {
        #region Fields
        private InputAction menuLeft;
        private InputAction menuRight;
        private InputAction menuSelect;
        private InputAction menuCancel;

        private List<TextEntry> towerControlsEntries = new List<TextEntry>();
        private List<TextEntry> towerInfoEntries = new List<TextEntry>();

        private List<TextEntry> buildControlsEntries = new List<TextEntry>();
        private List<TextEntry> buildInfoEntries = new List<TextEntry>();

        private List<TextEntry> fpsControlsEntries = new List<TextEntry>();
        private List<TextEntry> fpsInfoEntries = new List<TextEntry>();

        /// <summary>
        /// Point at one of the page lists; reference comparisons against the page lists decide the
        /// title and which page comes next.
        /// </summary>
        private List<TextEntry> activeControlsEntries;
        private List<TextEntry> activeInfoEntries;

        private MenuEntry nextEntry;
        private MenuEntry previousEntry;
        private MenuEntry backEntry;

        #endregion

        #region Initialization
        /// <summary>
        /// The three bottom entries start with empty text; ChangeLanguage assigns their localized
        /// labels.
        /// </summary>
        public ControlsInformation()
            :base(GameLanguage.Tower + " " + GameLanguage.Controls)
        {

            // Create our menu entries.
            nextEntry = new MenuEntry("");
            nextEntry.SelectedFirst += NextSelected;

            previousEntry = new MenuEntry("");
            previousEntry.SelectedFirst += PreviousSelected;

            backEntry = new MenuEntry("");
            backEntry.SelectedFirst += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(previousEntry);
            // Order sets left-to-right placement and key navigation: previous at index 0, back at
            // 1, next at 2.
            MenuEntries.Add(backEntry);
            MenuEntries.Add(nextEntry);

            menuLeft = new InputAction(new Keys[] { Keys.Left }, true);
            menuRight = new InputAction(new Keys[] { Keys.Right }, true);
            menuSelect = new InputAction(new Keys[] { Keys.Space, Keys.Enter }, true);
            menuCancel = new InputAction(new Keys[] { Keys.Escape }, true);

            AddTowerControlsInfo();
            AddBuildControlsInfo();

            // The tower page is shown first, matching the title passed to the base constructor.
            activeControlsEntries = towerControlsEntries;
            activeInfoEntries = towerInfoEntries;
        }

        /// <summary>
        /// Adds rows in pairs, action then binding, so both lists stay the same length;
        /// UpdateInfoLocations and Draw index the info list by the controls list's count.
        /// </summary>
        private void AddTowerControlsInfo()
        {
            towerControlsEntries.Add(new TextEntry(GameLanguage.RotateCamera));
            towerInfoEntries.Add(new TextEntry(GameLanguage.MoveMouse));

            towerControlsEntries.Add(new TextEntry(GameLanguage.Shoot));
            towerInfoEntries.Add(new TextEntry(GameLanguage.HoldLeft));

            towerControlsEntries.Add(new TextEntry(GameLanguage.Build));
            towerInfoEntries.Add(new TextEntry(GameLanguage.BuildModeButton));

            towerControlsEntries.Add(new TextEntry(GameLanguage.SwitchTower));
            towerInfoEntries.Add(new TextEntry("TAB"));

            towerControlsEntries.Add(new TextEntry(GameLanguage.GoBackToMainTower));
            towerInfoEntries.Add(new TextEntry("M"));
        }

        private void AddBuildControlsInfo()
        {
            buildControlsEntries.Add(new TextEntry(GameLanguage.RotateCamera));
            buildInfoEntries.Add(new TextEntry(GameLanguage.HoldMiddle));

            buildControlsEntries.Add(new TextEntry(GameLanguage.MoveCamera));
            buildInfoEntries.Add(new TextEntry(GameLanguage.HoldRight));

            buildControlsEntries.Add(new TextEntry(GameLanguage.MoveF));
            buildInfoEntries.Add(new TextEntry("W"));

            buildControlsEntries.Add(new TextEntry(GameLanguage.MoveB));
            buildInfoEntries.Add(new TextEntry("S"));

            buildControlsEntries.Add(new TextEntry(GameLanguage.MoveL));
            buildInfoEntries.Add(new TextEntry("A"));

            buildControlsEntries.Add(new TextEntry(GameLanguage.MoveR));
            buildInfoEntries.Add(new TextEntry("D"));

            buildControlsEntries.Add(new TextEntry(GameLanguage.BuildHudButton));
            buildInfoEntries.Add(new TextEntry("Space"));

            buildControlsEntries.Add(new TextEntry(GameLanguage.TowerModeButton));
            buildInfoEntries.Add(new TextEntry("F2"));

            buildControlsEntries.Add(new TextEntry(GameLanguage.DeselectTower));
            buildInfoEntries.Add(new TextEntry(GameLanguage.BackButton));
        }
        #endregion

        #region Handle Input
        public override void ChangeLanguage()
        {
            // Takes the title from the active list, so a language change relabels the page being
            // shown without switching back to the tower page.
            MenuTitle = (activeControlsEntries == buildControlsEntries ? GameLanguage.Build : GameLanguage.Tower) + " " + GameLanguage.Controls;
            nextEntry.Text = GameLanguage.Next;
            previousEntry.Text = GameLanguage.Previous;
            backEntry.Text = GameLanguage.Back;
            base.ChangeLanguage();
        }
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(GameTime gameTime, InputState input)
        {

            // Look for (new) mouse input movement
            MouseState newState = input.CurrentMouseState;
            // Any difference from the previous mouse state, whether a move or a button change,
            // puts the menu into mouse mode.
            MouseState oldState = input.PreviousMouseState;
            if (newState != oldState)
                MouseMoved = true;

            if (MouseMoved)
            {
                // Look for input to the Menu
                Rectangle mouseRect =
                        new Rectangle(newState.X, newState.Y, 1, 1);
                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    // The mouse is tested as a 1x1 rectangle against the bounds set in
                    // UpdateMenuEntryLocations; hovering alone changes the selection.
                    if (mouseRect.Intersects(MenuEntries[i].Bounds))
                    {
                        SelectedEntry = i;
                        // Activation happens on release, when the button was pressed last frame
                        // and is up now. The left button raises the entry's first event and the
                        // right button its second.
                        if (oldState.LeftButton == ButtonState.Pressed &&
                             newState.LeftButton == ButtonState.Released)
                        {
                            OnSelectEntryFirst(SelectedEntry);
                        }
                        if (oldState.RightButton == ButtonState.Pressed &&
                             newState.RightButton == ButtonState.Released)
                        {
                            OnSelectEntrySecond(SelectedEntry);
                        }
                    }
                }
            }

            // Keyboard input takes over from the mouse
            if (input.CurrentKeyboardState != input.PreviousKeyboardState)
                MouseMoved = false;

            // Move to the previous menu entry?
            if (menuLeft.Evaluate(input))
            {
                // Wraps around: pressing left on index 0 selects the last entry, index 2 with
                // three entries.
                SelectedEntry--;

                if (SelectedEntry < 0)
                    SelectedEntry = MenuEntries.Count - 1;
            }

            // Move to the next menu entry?
            if (menuRight.Evaluate(input))
            {
                SelectedEntry++;
                
                // Pressing right on the last entry wraps back to index 0.
                if (SelectedEntry >= MenuEntries.Count)
                    SelectedEntry = 0;
            }

            if (menuSelect.Evaluate(input))
            {
                OnSelectEntryFirst(SelectedEntry);
            }

            if (menuCancel.Evaluate(input))
                OnCancel();
        }

        /// <summary>
        /// Spreads the entries evenly along a row 75 px above the bottom of the viewport and slides
        /// them in or out while the scene transitions.
        /// </summary>
        protected override void UpdateMenuEntryLocations(bool displaceLastEntry)
        {

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)System.Math.Pow(TransitionPosition, 2);
            // Y stays fixed for every entry; only X is recomputed inside the loop.
            Vector2 position = new Vector2(0, SceneManager.GraphicsDevice.Viewport.Height - 75);
            // update each menu entry location in turn
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                // This is integer division. With a 1280 px viewport and three entries the slot
                // centres are 320, 640 and 960; a 100 px wide entry at index 0 gets X = 320 - 50 =
                // 270.
                position.X = SceneManager.GraphicsDevice.Viewport.Width / (MenuEntries.Count + 1) * (i + 1) - menuEntry.GetWidth(this) / 2;

                // The offset is the square of TransitionPosition. At 0.5 it is 0.25, moving
                // entries 64 px left while transitioning on and 128 px right in any other state.
                if (SceneState == SceneState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;


                // set the entry's position

                menuEntry.Position = position;



                // fill in the bounding retcangles

                if (IsActive)
                {
                    // Bounds are refreshed only while the scene is active. The rectangle's top is
                    // half the line height above Position because MenuEntry.Draw uses a vertical
                    // origin of half the font's line spacing.
                    menuEntry.Bounds = new Rectangle((int)position.X,
                                   (int)position.Y - menuEntry.GetHeight(this) / 2,
                                   menuEntry.GetWidth(this),
                                   menuEntry.GetHeight(this));
                }

            }
        }

        /// <summary>
        /// Places each row's action in a column centred on one third of the viewport width and its
        /// binding on two thirds, starting at y = 155. The same transition slide as the menu row is
        /// applied.
        /// </summary>
        private void UpdateInfoLocations()
        {

            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)System.Math.Pow(TransitionPosition, 2);
            Vector2 controlsEntryPosition = new Vector2(0, 155);
            Vector2 infoEntryPosition = new Vector2(0, 155);


            // update each menu entry location in turn
            for (int i = 0; i < activeControlsEntries.Count; i++)
            {
                TextEntry textEntry = activeControlsEntries[i];
                TextEntry info = activeInfoEntries[i];

                // Each text is centred on its column. With a 1200 px viewport the centres are 400
                // and 800, so a 120 px wide label starts at 340.
                controlsEntryPosition.X = SceneManager.GraphicsDevice.Viewport.Width / 3 - textEntry.GetWidth(this) / 2;
                infoEntryPosition.X = SceneManager.GraphicsDevice.Viewport.Width / 3 * 2 - info.GetWidth(this) / 2;

                if (SceneState == SceneState.TransitionOn)
                {
                    controlsEntryPosition.X -= transitionOffset * 256;
                    infoEntryPosition.X -= transitionOffset * 256;
                }
                else
                {
                    controlsEntryPosition.X += transitionOffset * 512;
                    infoEntryPosition.X += transitionOffset * 512;
                }

                // set the entry's position
                textEntry.Position = controlsEntryPosition;
                info.Position = infoEntryPosition;


                // Both columns advance by the same height, that of the action text, so each action
                // stays on the same line as its binding.
                controlsEntryPosition.Y += textEntry.GetHeight(this);
                infoEntryPosition.Y += textEntry.GetHeight(this);
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Positions are recomputed every frame because they depend on the viewport size and the
        /// transition position, which can change between frames.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Make sure our entries are in the right place before we draw them.
            UpdateInfoLocations();

            base.Draw(gameTime);


            SpriteBatch spriteBatch = SceneManager.SpriteBatch;

            // A single Begin/End pair covers all rows of the active page.
            spriteBatch.Begin();

            for (int i = 0; i < activeControlsEntries.Count; i++)
            {
                TextEntry instruction = activeControlsEntries[i];
                TextEntry info = activeInfoEntries[i];

                instruction.Draw(this, false, gameTime);
                info.Draw(this, false, gameTime);
            }

            spriteBatch.End();
        }
        #endregion

        #region Handlers
        /// <summary>
        /// With only two pages this toggles between tower and build, so previous and next reach the
        /// same page. The title is updated together with the lists so it matches the page shown.
        /// </summary>
        private void PreviousSelected(object sender, System.EventArgs e)
        {


            if (activeControlsEntries == towerControlsEntries)
            {
                activeControlsEntries = buildControlsEntries;
                activeInfoEntries = buildInfoEntries;
                MenuTitle = GameLanguage.Build + " " + GameLanguage.Controls;
            }
            else if (activeControlsEntries == buildControlsEntries)
            {
                activeControlsEntries = towerControlsEntries;
                activeInfoEntries = towerInfoEntries;
                MenuTitle = GameLanguage.Tower + " " + GameLanguage.Controls;
            }
        }

        /// <summary>
        /// Toggles between the two pages in the same way as PreviousSelected, keeping the title
        /// consistent with the active list.
        /// </summary>
        private void NextSelected(object sender, System.EventArgs e)
        {


            if (activeControlsEntries == towerControlsEntries)
            {
                activeControlsEntries = buildControlsEntries;
                activeInfoEntries = buildInfoEntries;
                MenuTitle = GameLanguage.Build + " " + GameLanguage.Controls;
            }
            else if (activeControlsEntries == buildControlsEntries)
            {
                activeControlsEntries = towerControlsEntries;
                activeInfoEntries = towerInfoEntries;
                MenuTitle = GameLanguage.Tower + " " + GameLanguage.Controls;
            }
        }
        #endregion
    }
}
