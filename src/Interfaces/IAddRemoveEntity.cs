namespace AotPC.Interfaces
{
    /// <summary>
    /// Adds entities to and removes them from the drawing.
    /// </summary>
    public interface IAddRemoveEntity
    {
        void AddEntity(IDrawableG entity);
        void RemoveEntity(IDrawableG entity);
    }
}
