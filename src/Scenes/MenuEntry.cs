using System;
using AotPC.TerrainGeneration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace AotPC.Scenes
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        string text;
        Vector2 position;
        Rectangle bounds;

        float selectionFade;


        Color color = Color.White;
        Color fadeColor = Color.Yellow;
        float scale = 1;

        string fontname = "menufont_20";        
        #endregion

        #region Properties

        public bool IsClickable
        {
            get { return isClickable; }
            set { isClickable = value; }
        }
        bool isClickable = true;
        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Rectangle Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        public Color Color
        {
            get { return color;}
            set { color = value; }
        }
        public Color FadeColor
        {
            get { return fadeColor;}
            set { fadeColor = value; }
        }
        public string Fontname
        {
            get { return fontname; }
            set { fontname = value; }
        }
        #endregion

        #region Events

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler SelectedFirst;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntryFirst()
        {
            // Both handlers are skipped while IsClickable is false, so an entry can stay visible
            // but inert.
            if (SelectedFirst != null && IsClickable)
            {
                SelectedFirst(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler SelectedSecond;

        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntrySecond()
        {
            if (SelectedSecond != null && IsClickable)
            {
                SelectedSecond(this, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
            this.bounds = new Rectangle();
        }

        #region Update and Draw


        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScene scene, bool isSelected,
                                                     GameTime gameTime)
        {
            // Selection fades at 4 units per second, so a full fade from 0 to 1 takes 0.25 s. At
            // 60 fps each frame adds about 0.067.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
            {
                // Clamped so selectionFade always stays within [0, 1]. This bounds how far the
                // pulse below can grow.
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            }
            else
            {
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
            }

            
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Adding 1 shifts the sine into the range [0, 2]. At 6 rad/s one pulse lasts about
            // 1.05 s.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // The scale stays within [1, 1.1]. It is exactly 1 when the entry is fully unselected,
            // because selectionFade is 0 then.
            scale = 1 + pulsate * 0.05f * selectionFade;
        }


        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScene scene, bool isSelected,
                                                   GameTime gameTime)
        {
            // Draw the selected entry in yellow, 
            // the rest in some color (which we set for MenuScene at the creation) 

            Color color = isSelected ? FadeColor : Color;

            // Modify the alpha to fade text out during transitions.
            color *= scene.TransitionAlpha;


            // Draw text, centered on the middle of each line.
            SceneManager sm = scene.SceneManager;

            SpriteBatch spriteBatch = sm.SpriteBatch;
            SpriteFont font = sm.Fonts[fontname];



            // The origin is half a line height down, so Position marks the vertical centre of the
            // text and its left edge. The menu layout builds its hit rectangles on this.
            Vector2 origin =new Vector2(0,font.LineSpacing/2);

            spriteBatch.DrawString(font, text, position, color, 0,
            origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScene scene)
        {
            System.Diagnostics.Debug.Assert(scene != null);
            // The height is the font's line spacing, not the measured text. Entries in the same
            // font therefore get equal row heights whatever their text.
            return scene.SceneManager.Fonts[fontname].LineSpacing;
        }
        public virtual int GetWidth(MenuScene scene)
        {
            System.Diagnostics.Debug.Assert(scene != null);
            // The width is truncated to whole pixels. The layout code uses it both for centring
            // and for the mouse hit box.
            return (int)(scene.SceneManager.Fonts[fontname].MeasureString(Text).X);
        }
        public virtual int GetTextHeight(MenuScene scene)
        {
            System.Diagnostics.Debug.Assert(scene != null);
            return (int)scene.SceneManager.Fonts[fontname].MeasureString(Text).Y;
        }


        #endregion
    }
}
