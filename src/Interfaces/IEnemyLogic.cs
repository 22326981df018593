namespace AotPC.Interfaces
{
    /// <summary>
    /// Marks the saved logic of an enemy.
    /// </summary>
    public interface IEnemyLogic : ISaveLogic
    {
    }
}
