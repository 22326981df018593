using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AotPC.Buildings;

namespace AotPC.Scenes
{
    /// <summary>
    /// A rectangle of the HUD: a coloured area, optionally with an image standing for a tower that
    /// can be built. It lights up under the mouse and while selected.
    /// </summary>
    public class HudElement
    {
        private Rectangle bounds;
        private Color color;
        private Texture2D image;
        private Texture2D pixel;
        private Tower tower;
        private bool hasFocus;

        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>
        /// The tower this element offers, or null for a plain area.
        /// </summary>
        public Tower Tower
        {
            get { return tower; }
        }

        public bool IsSelected { get; set; }

        public HudElement(Game game, Point location, int width, int height, Color color)
        {
            bounds = new Rectangle(location.X, location.Y, width, height);
            this.color = color;
            pixel = new Texture2D(game.GraphicsDevice, 1, 1);
            pixel.SetData(new[] { Color.White });
        }

        public HudElement(Game game, Point location, int width, int height, Color color, Texture2D image, Tower tower)
            : this(game, location, width, height, color)
        {
            this.image = image;
            this.tower = tower;
        }

        /// <summary>
        /// Whether the mouse is over the element; remembered for drawing.
        /// </summary>
        public bool HasFocus(MouseState mouse)
        {
            hasFocus = bounds.Contains(mouse.X, mouse.Y);
            return hasFocus;
        }

        /// <summary>
        /// Draws into a SpriteBatch that the caller has begun.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Draw(pixel, bounds, color);
            if (image != null)
            {
                spriteBatch.Draw(image, bounds, IsSelected ? Color.Yellow : hasFocus ? Color.White : Color.LightGray);
            }
        }
    }
}
