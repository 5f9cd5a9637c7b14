using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Utils
{
    /// <summary>
    /// The device's download manager (registered by the platform).
    /// </summary>
    public static class DownloadManager
    {
        public static IDownloadManager Current => DependencyService.Get<IDownloadManager>();
    }
}
