/*
 * Declared in this namespace, separate from System.ICloneable; the generic variant hides Clone
 * with a typed result.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public interface ICloneable
    {
        object Clone();
    }

    public interface ICloneable<T> : ICloneable
    {
        new T Clone();
    }
}
