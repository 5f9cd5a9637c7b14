using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Servicio de descarga de imágenes
    /// </summary>
    public class ImageDownloaderService : IImageDownloaderService
    {
        /// <summary>
        /// Devuelve un <code>ImageData</code> con la Url indicada y sin datos
        /// </summary>
        /// <param name="url">Url de la imagen</param>
        /// <returns>Objeto <code>ImageData</code></returns>
        public async Task<ImageData> DownloadImage(string url)
        {
            // No request is made; the result carries only the url, and its Data is null.
            return new ImageData(url, null);
        }
    }
}
