/*
 * Every implementer carries a settable string Id.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public interface IEntity
    {
        string Id { get; set; }
    }
}
