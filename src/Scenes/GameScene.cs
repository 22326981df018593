using System;
using Microsoft.Xna.Framework;
using AotPC.InputManagement;

namespace AotPC.Scenes
{
    /// <summary>
    /// Where a scene is in its life: sliding on, shown, sliding off, or not drawn.
    /// </summary>
    public enum SceneState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }

    /// <summary>
    /// One layer of the game (a menu, the battle, a background) handled by the SceneManager. A
    /// scene slides on when added, slides off when covered or exiting, and is removed once it has
    /// slid off after ExitScene.
    /// </summary>
    public abstract class GameScene
    {
        private bool isPopup = false;
        private TimeSpan transitionOnTime = TimeSpan.Zero;
        private TimeSpan transitionOffTime = TimeSpan.Zero;
        private float transitionPosition = 1;
        private SceneState sceneState = SceneState.TransitionOn;
        private bool isExiting = false;
        private bool otherSceneHasFocus;
        private SceneManager sceneManager;

        /// <summary>
        /// A popup leaves the scenes below it uncovered.
        /// </summary>
        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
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

        /// <summary>
        /// 0 when fully shown, 1 when fully off.
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }

        public float TransitionAlpha
        {
            get { return 1f - TransitionPosition; }
        }

        public SceneState SceneState
        {
            get { return sceneState; }
            protected set { sceneState = value; }
        }

        public bool IsExiting
        {
            get { return isExiting; }
            protected internal set { isExiting = value; }
        }

        /// <summary>
        /// True while the scene is on top, receives input and is not sliding off.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherSceneHasFocus &&
                       (sceneState == SceneState.TransitionOn || sceneState == SceneState.Active);
            }
        }

        public SceneManager SceneManager
        {
            get { return sceneManager; }
            internal set { sceneManager = value; }
        }

        /// <summary>
        /// Called when the scene is added to an initialized manager; sets the texts of the current
        /// language.
        /// </summary>
        public virtual void Activate()
        {
            ChangeLanguage();
        }

        public virtual void Unload() { }

        /// <summary>
        /// Scenes set their texts here from GameLanguage; called again when the language changes.
        /// </summary>
        public virtual void ChangeLanguage() { }

        public virtual void Update(GameTime gameTime, bool otherSceneHasFocus, bool coveredByOtherScene)
        {
            this.otherSceneHasFocus = otherSceneHasFocus;

            if (isExiting)
            {
                sceneState = SceneState.TransitionOff;
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                {
                    SceneManager.RemoveScene(this);
                }
            }
            else if (coveredByOtherScene)
            {
                sceneState = UpdateTransition(gameTime, transitionOffTime, 1) ? SceneState.TransitionOff : SceneState.Hidden;
            }
            else
            {
                sceneState = UpdateTransition(gameTime, transitionOnTime, -1) ? SceneState.TransitionOn : SceneState.Active;
            }
        }

        /// <summary>
        /// Moves the transition position; returns false once it has reached its end.
        /// </summary>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = time == TimeSpan.Zero ? 1 :
                (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            transitionPosition += delta * direction;

            if ((direction < 0 && transitionPosition <= 0) || (direction > 0 && transitionPosition >= 1))
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0, 1);
                return false;
            }
            return true;
        }

        public virtual void HandleInput(GameTime gameTime, InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        /// <summary>
        /// Slides the scene off and removes it afterwards; without an off time it goes at once.
        /// </summary>
        public void ExitScene()
        {
            if (TransitionOffTime == TimeSpan.Zero)
            {
                SceneManager.RemoveScene(this);
            }
            else
            {
                isExiting = true;
            }
        }
    }
}
