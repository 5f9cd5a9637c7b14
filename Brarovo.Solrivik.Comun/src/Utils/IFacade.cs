/*
 * Covariant read-only access to an instance of T, plus Rebind.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public interface IFacade<out T>
    {
        T Instance { get; }
        void Rebind();
    }
}
