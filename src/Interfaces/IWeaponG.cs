namespace AotPC.Interfaces
{
    /// <summary>
    /// Marks weapon graphics.
    /// </summary>
    public interface IWeaponG
    {
    }
}
