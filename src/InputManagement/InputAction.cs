using Microsoft.Xna.Framework.Input;

namespace AotPC.InputManagement
{
    /// <summary>
    /// An action bound to one or more keys, fired on a new press only or while held.
    /// </summary>
    public class InputAction
    {
        private readonly Keys[] keys;
        private readonly bool newPressOnly;

        public InputAction(Keys[] keys, bool newPressOnly)
        {
            this.keys = keys;
            this.newPressOnly = newPressOnly;
        }

        public bool Evaluate(InputState state)
        {
            foreach (Keys key in keys)
            {
                if (newPressOnly ? state.IsNewKeyPressed(key) : state.IsKeyPressed(key))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
