// Stand-in for the Android head's Services/ImageStoredService.cs: the phone's gallery is the folder
// <phone data>/DCIM (images, and videos when asked), newest first. Thumbnails are the pictures themselves
// (see Bitmaps: the phone makes no smaller copies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class ImageStoredService : IImageStoredService
    {
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" };
        static readonly string[] VideoExtensions = { ".mp4", ".3gp", ".mkv", ".webm", ".mov" };

        readonly IStorageService storageService = DependencyService.Get<IStorageService>();
        List<string> originals = new List<string>();
        bool loadVideos;

        public static string GalleryFolder
        {
            get
            {
                var folder = Path.Combine(Phone.DataFolderNow, "DCIM");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public void Initialize(bool loadVideos)
        {
            this.loadVideos = loadVideos;
            originals = Gallery();
        }

        public void Initialize()
        {
            Initialize(false);
        }

        public Task<IList<ImageLazy>> GetImagesAsync() => Task.FromResult(Create(originals));

        public Task<IList<ImageLazy>> GetImagesAsync(int offset, int count) => Task.FromResult(Create(originals.Skip(offset).Take(count)));

        public void CreateThumbnails(int start, int count)
        {
        }

        public void CreateThumbnailsImagesAndVideos(int start, int count)
        {
        }

        // The phone reads no image headers: the size is unknown (0 x 0, as Android gives on failure).
        public Size GetDimensionsFrom(string path) => new Size();

        // As on Android: no limited or full photo-library authorization (an iOS notion), nothing to request.
        public bool IsLimitedAuthorization() => false;

        public bool HasFullAuthorization() => false;

        public Task RequestAuthorization() => Task.CompletedTask;

        List<string> Gallery()
        {
            return new DirectoryInfo(GalleryFolder).GetFiles()
                .Where(f => ImageExtensions.Contains(f.Extension.ToLowerInvariant()) || (loadVideos && VideoExtensions.Contains(f.Extension.ToLowerInvariant())))
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .Select(f => f.FullName)
                .ToList();
        }

        IList<ImageLazy> Create(IEnumerable<string> paths)
        {
            return paths.Select(path => VideoExtensions.Contains(Path.GetExtension(path).ToLowerInvariant())
                    ? new ImageLazy(() => storageService.LoadData(path), () => storageService.LoadData(path), () => path, path, () => 0)
                    : new ImageLazy(() => storageService.LoadData(path), () => path, path, () => 0))
                .ToList();
        }
    }
}
