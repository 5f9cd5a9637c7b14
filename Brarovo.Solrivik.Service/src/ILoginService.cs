/*
 * Initialises the Inet user and checks authentication; each reports success as a bool.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface ILoginService
    {
        Task<bool> InitInetUser();

        Task<bool> CheckAuthAsync();
    }
}
