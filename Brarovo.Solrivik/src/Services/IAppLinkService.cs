using System;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// Opens the app's page for an https app link.
    /// </summary>
    public interface IAppLinkService
    {
        Task OpenPageFromAppLinkAsync(Uri uri);
    }
}
