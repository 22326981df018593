using Microsoft.Xna.Framework;

namespace AotPC.Interfaces
{
    /// <summary>
    /// Something on the map that can be attacked.
    /// </summary>
    public interface IAttackable
    {
        Vector2 getPosition();
        void takeDamage(int amount);
        bool isAlive();
    }
}
