using System.Threading.Tasks;
using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// The backend status of the app: forced update, maintenance or go on.
    /// </summary>
    public interface IAppStatus
    {
        /// <summary>
        /// The status read by the last check; null before the first one.
        /// </summary>
        AppStatusItem CurrentAppStatus { get; }

        Task GetAppStatusAsync();

        /// <summary>
        /// Shows the update page or the maintenance page when the status asks for it.
        /// </summary>
        Task CheckAppStatusAsync();
    }
}
