/*
 * A menu entry that hands its text and drawing straight to MenuEntry and adds no behaviour of its
 * own.
 */
using Microsoft.Xna.Framework;

namespace AotPC.Scenes.Information
{
    class TextEntry : MenuEntry
    {
        public TextEntry(string text) : base(text)
        {

        }

        public override void Draw(MenuScene scene, bool isSelected, GameTime gameTime)
        {

            base.Draw(scene, isSelected, gameTime);
        }
    }
}
