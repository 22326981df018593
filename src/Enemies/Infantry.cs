using AotPC.ContentLibraries;
using AotPC.Interfaces;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AotPC.Enemies
{
    /// <summary>
    /// An Infantry is an Enemy
    /// </summary>
    public abstract class Infantry : Enemy
    {
        /// <summary>
        /// This constructor will tell us a little bit information of the infantry.
        /// </summary>
        /// <param name="type">The type of the infantry.</param>
        /// <param name="infantryLogic">This contains the necessary information about the actual logic part of the infantry.</param>
        /// <param name="scale">Tells the size of the inantry. </param>
        public Infantry(string type, InfantryL infantryLogic, float scale)
            : base(type, infantryLogic, scale)
        {
        }

        /// <summary>
        /// Callers going through Infantry can pass only InfantryG graphics, which are then handed
        /// to the base.
        /// </summary>
        public void AddGraphics(InfantryG infantryGraphics)
        {
            base.AddGraphics(infantryGraphics);
        }
    }
}
