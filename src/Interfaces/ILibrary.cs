/*
 * Contract for asset collections keyed by a type string, clearable at once.
 */
namespace AotPC.Interfaces
{
    public interface ILibrary<T>
    {
        void AddAsset(string type, T asset);
        void EmptyLibrary();
    }
}
