using Microsoft.Xna.Framework.Input;

namespace AotPC.InputManagement
{
    /// <summary>
    /// Keyboard and mouse of this frame and of the one before, read once per frame by the
    /// SceneManager.
    /// </summary>
    public class InputState
    {
        public KeyboardState CurrentKeyboardState;
        public KeyboardState PreviousKeyboardState;
        public MouseState CurrentMouseState;
        public MouseState PreviousMouseState;

        public void Update()
        {
            PreviousKeyboardState = CurrentKeyboardState;
            PreviousMouseState = CurrentMouseState;
            CurrentKeyboardState = Keyboard.GetState();
            CurrentMouseState = Mouse.GetState();
        }

        /// <summary>
        /// True only in the frame the key goes down.
        /// </summary>
        public bool IsNewKeyPressed(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key) && PreviousKeyboardState.IsKeyUp(key);
        }

        public bool IsKeyPressed(Keys key)
        {
            return CurrentKeyboardState.IsKeyDown(key);
        }
    }
}
