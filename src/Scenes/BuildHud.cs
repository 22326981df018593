using AotPC.Buildings;
using AotPC.InputManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AotPC.Scenes
{
    /// <summary>
    /// The hud during the setup phase of the builder player
    /// </summary>
    public class BuildHud : Hud
    {
        private string errorMessage;
        /// <summary>
        /// Error message to be printed on the screen
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            // Setting a message, even the same text, restarts the fade with the timer at zero and
            // full opacity.
            set { errorMessage = value; errorDrawTime = 0f; alpha = 1f; }
        }

        private Vector2 errorMessagePosition;
        /// <summary>
        /// Position of the error message on the screen
        /// </summary>
        public Vector2 ErrorMessagePosition
        {
            get { return errorMessagePosition; }
            set { errorMessagePosition = value; }
        }

        private float alpha = 1f;
        private float fadeTime = 3f;
        private float errorDrawTime;


        /// <summary>
        /// Initializes a new instance of the <see cref="BuildHud"/> class.
        /// </summary>
        /// <param name="game">The game the framework is a game component of</param>
        /// <param name="squaretower1Image">The image shown for the square tower in the selection bar</param>
        public BuildHud(Game game, Texture2D squaretower1Image) 
            : base(game) 
        {
            TransitionOnTime = TimeSpan.FromSeconds(.5f);
            TransitionOffTime = TimeSpan.FromSeconds(.5f);
            var viewport = game.GraphicsDevice.Viewport;
            // The selection bar is 100 pixels wide, runs the full screen height and sits at the
            // right edge.
            Point location = new Point(viewport.Width - 100, 0);
            var selectionBarBG = new HudElement(Game, location, 100, viewport.Height, Color.Black); // creates the selection Bar background element
            location = new Point(viewport.Width - 90, 10);
            // The tower icon is 80x80, inset 10 pixels inside the bar.
            var squaretower1 = new HudElement(Game, location, 80, 80, Color.Black, squaretower1Image, new Squaretower1(null, null));
            HudElements.Add(selectionBarBG);
            HudElements.Add(squaretower1);
        }

        /// <summary>
        /// Draws the content to the screen as needed along with error messages if requested
        /// </summary>
        /// <param name="sceneManager">The manager of the scenes</param>
        /// <param name="gameTime">The snapshot of the game's timing state</param>
        public override void Draw(SceneManager sceneManager, GameTime gameTime)
        {
            // Calls hud draw function
            base.Draw(sceneManager, gameTime);
            if (ErrorMessage != null) // If there is an Error Message to print
            {
                // Milliseconds are divided by 1000 so the timer counts seconds, the same unit as
                // fadeTime.
                errorDrawTime += (float)(gameTime.ElapsedGameTime.TotalMilliseconds/1000); // Advances the fade timer by the elapsed game time since last frame
                if(errorDrawTime <= fadeTime){ // if fading is not over yet
                    // Opacity stays 1 for the first two thirds of fadeTime, then falls linearly.
                    // With fadeTime 3 it is 1 at 2 s, 0.5 at 2.5 s and 0 at 3 s.
                    if(errorDrawTime > fadeTime*2f/3f){
                        alpha = -3f/fadeTime * errorDrawTime + 3f; // Calculates opacity from fade equation
                    }
                    sceneManager.SpriteBatch.DrawString(sceneManager.Fonts["menufont_14"], ErrorMessage, ErrorMessagePosition, Color.Purple*alpha); // Draws string with opacity alpha
                } else{
                    // This goes through the setter, which also resets the timer and alpha for the
                    // next message.
                    ErrorMessage = null; // Resets Error message since it is not to print anymore
                }
            }
        }
    }
}
