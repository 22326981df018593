/*
 * Abstract tower graphics layer over BuildingG, passing model, texture and scale to it unchanged.
 */
using Microsoft.Xna.Framework.Graphics;
using AotPC.Entities;

namespace AotPC.Buildings
{
    public abstract class TowerG : BuildingG
    {
        public TowerG(Model model, Texture2D texture, float scale)
            : base(model, texture, scale)
        {
        }
    }
}
