using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace AotPC.Graphics.Cameras
{
    /// <summary>
    /// This camera should be used to look to the map from player's entrance tower
    /// </summary>
    public class MainTowerCamera : TowerCamera
    {
        public MainTowerCamera(Viewport viewport) : base(viewport)
        {
            
        }

        /// <summary>
        /// Camera offset used in flight mode: slightly up and one unit back along negative Z.
        /// </summary>
        public override Vector3 FlightOffset()
        {
            /* Offset position when camera is in flight mode */
            return new Vector3(0.0f, 0.5f, -1.0f);
        }
    } /* End of class MainTowerCamera */
} /* End of namespace AotPC.Graphics.Cameras */
