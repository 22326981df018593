namespace AotPC.Entities
{
    /// <summary>
    /// Common base of every game object that has graphics and logic.
    /// </summary>
    public class Entity
    {
        public Entity()
        {
        }
    }
}
