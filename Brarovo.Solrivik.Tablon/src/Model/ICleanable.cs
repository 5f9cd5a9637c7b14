/*
 * Declares a single parameterless Clean method for implementers to provide.
 */
namespace Brarovo.Solrivik.Tablon.Model
{
    public interface ICleanable
    {
        void Clean();
    }
}
