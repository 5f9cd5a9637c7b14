/*
 * Describes one image or video item whose bytes and thumbnail are loaded only when asked for, with
 * bindable selection, tap, scale and video flags. Each constructor sets up a different loading
 * mode: an ImageDataLoader with a thumbnail byte loader, a byte loader with a thumbnail path, or a
 * video with a byte thumbnail and a path to the original. Source and ThumbnailSource each try
 * their inputs in a fixed order and return null when none is set.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    public class ImageLazy : ObservableObject
    {
        private readonly Func<byte[]> dataLoader;
        private readonly Func<byte[]> thumbnailLoader;
        private readonly string thumbnailFileName;
        private readonly ImageDataLoader imageDataLoader;
        private int? thumbnailRotation;
        private readonly Func<string> thumbnailPathLoader;
        private readonly Func<int> thumbnailRotationLoader;
        private bool isSelected;
        private bool isTapped;
        private bool isScaled;
        private bool isVideo;
        private Task<Func<string>> urlVideo;

        /// <summary>
        /// Each flag raises a change notification through SetProperty, so bound views refresh when
        /// it changes.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }

        public bool IsTapped
        {
            get { return isTapped; }
            set { SetProperty(ref isTapped, value); }
        }

        public bool IsScaled
        {
            get { return isScaled; }
            set { SetProperty(ref isScaled, value); }
        }
        
        public bool IsVideo
        {
            get { return isVideo; }
            set { SetProperty(ref isVideo, value); }
        }
        
        public Task<Func<string>> UrlVideo
        {
            get { return urlVideo; }
            set { SetProperty(ref urlVideo, value); }
        }

        public ImageLazy(ImageDataLoader imageDataLoader,
            Func<byte[]> thumbnailLoader, string fileName, string thumbnailFileName)
        {
            this.imageDataLoader = imageDataLoader;
            this.thumbnailLoader = thumbnailLoader;
            FileName = fileName;
            this.thumbnailFileName = thumbnailFileName;
        }

        /// <summary>
        /// This mode leaves thumbnailLoader and imageDataLoader null, so the thumbnail comes from
        /// the path loader.
        /// </summary>
        public ImageLazy(Func<byte[]> dataLoader, Func<string> thumbnailPathLoader,
            string fileName, Func<int> thumbnailRotationLoader)
        {
            this.dataLoader = dataLoader;
            this.thumbnailPathLoader = thumbnailPathLoader;
            FileName = fileName;
            this.thumbnailRotationLoader = thumbnailRotationLoader;
        }

        public ImageLazy(Func<byte[]> dataLoader, Func<byte[]> thumbnailLoader, Func<string> originalPathLoader,
            string fileName, Func<int> thumbnailRotationLoader)
        {
            this.dataLoader = dataLoader;
            this.thumbnailLoader = thumbnailLoader;
            FileName = fileName; 
            this.thumbnailRotationLoader = thumbnailRotationLoader;
            // The task result is the path delegate itself, not the path, so a caller must await
            // the task and then call the delegate to get the path.
            UrlVideo = Task.Run<Func<string>>(() => originalPathLoader);
            IsVideo = true;
        }

        public ImageSource Source
        {
            get
            {
                // A file name comes first; after that come a direct byte loader, then the primary
                // loader of the ImageDataLoader, and null if none of these is set.
                if (!string.IsNullOrEmpty(FileName))
                {
                    return ImageSource.FromFile(FileName);
                }

                if (dataLoader != null)
                {
                    // The loader runs inside the stream factory, so the bytes are read only when
                    // the image is actually loaded, and on each load.
                    return ImageSource.FromStream(() => new MemoryStream(dataLoader.Invoke()));
                }
                
                if (imageDataLoader?.PrimaryDataLoader != null)
                {
                    return ImageSource.FromStream(() => new MemoryStream(imageDataLoader?.PrimaryDataLoader?.Invoke()?.Data.Invoke()));
                }

                return null;
            }
        }
        
        public byte[] CroppedSource { get; set; }

        public string FileName { get; }

        public ImageSource ThumbnailSource
        {
            get
            {
                // The thumbnail path loader comes first, then the thumbnail file name, then the
                // thumbnail byte loader.
                if (thumbnailPathLoader != null)
                {
                    return ImageSource.FromFile(thumbnailPathLoader());
                }

                if (!string.IsNullOrEmpty(thumbnailFileName))
                {
                    return ImageSource.FromFile(thumbnailFileName);
                }

                if (thumbnailLoader != null)
                {
                    return ImageSource.FromStream(() => new MemoryStream(thumbnailLoader.Invoke()));
                }

                return null;
            }
        }

        public int ThumbnailRotation
        {
            get
            {
                // Loaded once and cached; a missing loader gives rotation 0, which is cached too.
                if (!thumbnailRotation.HasValue)
                {
                    thumbnailRotation = thumbnailRotationLoader?.Invoke() ?? 0;
                }

                return thumbnailRotation.Value;
            }
        }

        public ImageDataLoader GetImageLoader()
        {
            // Without an ImageDataLoader, the direct byte loader is wrapped as a full-data primary
            // loader; that wrapper is built anew on each call.
            return imageDataLoader ?? new ImageDataLoader(dataLoader);
        }
        
        /// <summary>
        /// Returns whatever CroppedSource holds at the time of the call, so the method can be
        /// passed on as a Func&lt;byte[]&gt;.
        /// </summary>
        public byte[] CroppedSourceLoader()
        {
            return CroppedSource;
        }
    }
}
