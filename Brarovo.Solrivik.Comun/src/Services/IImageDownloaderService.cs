/*
 * Downloads an image from a URL into an ImageData result.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IImageDownloaderService
    {
        Task<ImageData> DownloadImage(string url);
    }
}
