using Microsoft.Xna.Framework;

namespace AotPC.Interfaces
{
    /// <summary>
    /// Knows where towers and enemies are on the logic map.
    /// </summary>
    public interface IAttackableLocations
    {
        bool AddTower(IAttackable tower);
        void RemoveTower(IAttackable tower);
        IAttackable getClosestDynamicAttackable(Vector2 position, int range);
    }
}
