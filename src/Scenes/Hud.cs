/*
 * Base HUD for a Game. HandleInput passes the current mouse state to each element's HasFocus, and
 * Draw draws each element with the scene manager's SpriteBatch. Update does nothing here;
 * subclasses can override the three virtual methods and set the transition times, which start at
 * zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AotPC.Scenes
{
    public class Hud
    {
        TimeSpan transitionOnTime = TimeSpan.Zero;
        TimeSpan transitionOffTime = TimeSpan.Zero;
        List<HudElement> hudElements = new List<HudElement>();

        Game game;
        
        bool isExiting = false;
        
        public Game Game 
        {
            get { return game; }
        }

        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }


        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }

        public List<HudElement> HudElements
        {
            get { return hudElements; }
        }

        public bool IsExiting
        {
            get { return isExiting; }
            // Settable from subclasses and from code in the same assembly.
            protected internal set { isExiting = value; }
        }

        public Hud(Game game)
        {
            this.game = game;
        }

        public virtual void HandleInput(GameTime gameTime, InputManagement.InputState input)
        {

            for(int i = 0; i < hudElements.Count; i++)
            {
                hudElements[i].HasFocus(input.CurrentMouseState);

            }
        }

        public virtual void Update(GameTime gameTime)
        {

        }

        public virtual void Draw(SceneManager sceneManager, GameTime gameTime)
        {
            // Elements are drawn in list order, so the order of HudElements decides which one is
            // drawn last.
            for (int i = 0; i < hudElements.Count; i++)
            {
                hudElements[i].Draw(sceneManager.SpriteBatch, gameTime);

            }
        }
    }
}
