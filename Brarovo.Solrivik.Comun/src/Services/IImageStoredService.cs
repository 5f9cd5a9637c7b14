using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Loads stored device images, and optionally videos, in pages given by offset and count.
    /// </summary>
    public interface IImageStoredService
    {
        void Initialize(bool loadVideos);

        /// <summary>
        /// Whether the user gave access to the whole photo library (not just some photos).
        /// </summary>
        bool HasFullAuthorization();

        void Initialize();

        Task<IList<ImageLazy>> GetImagesAsync();

        /// <summary>
        /// Creates thumbnails for a range starting at start, count items long.
        /// </summary>
        void CreateThumbnails(int start, int count);
        void CreateThumbnailsImagesAndVideos(int start, int count);

        Task<IList<ImageLazy>> GetImagesAsync(int offset, int count);

        Size GetDimensionsFrom(string path);
    }
}
