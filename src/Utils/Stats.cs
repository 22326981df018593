/*
 * Holds one static points counter that needs no instance.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AotPC.Utils
{
   public static class Stats
    {
		public static int Points;
    }
}
