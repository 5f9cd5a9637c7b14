/*
 * Holds a settable site id and reads the supplantable channels as a GecoUser.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    using Model;

    public interface IChannelsService
    {
        string SiteId { get; set; }

        Task<GecoUser> GetSupplantableChannelsOwnUserAsync();
    }
}
