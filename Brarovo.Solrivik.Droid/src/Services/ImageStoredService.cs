/*
 * Lists device photos, and optionally videos, from the Android MediaStore as ImageLazy items, and
 * creates missing thumbnails in the background. Initialize must run first. It queries the media
 * tables into path maps keyed by row id, or by a date-and-id key when videos are included, and it
 * sets the mode that later calls use. GetImagesAsync walks the originals map, whole or one page at
 * a time. It pairs each entry with a mapped thumbnail path, with frame bytes decoded from a video,
 * or with the path of a generated thumbnail in the app's files folder. CreateThumbnails and
 * CreateThumbnailsImagesAndVideos share one low-priority worker thread that writes those generated
 * files, and each cancels and joins any earlier worker first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Util;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Droid.Utils;
using Java.IO;
using Xamarin.Forms;
using Path = System.IO.Path;

namespace Brarovo.Solrivik.Droid.Services
{
    public class ImageStoredService : IImageStoredService
    {
        /// <summary>
        /// Resolved once per instance through DependencyService, so an IStorageService
        /// implementation must be registered before this class is constructed; every file read,
        /// write and existence check here goes through it.
        /// </summary>
        private readonly IStorageService storageService = DependencyService.Get<IStorageService>();
        /// <summary>
        /// The application context supplies the content resolver for the MediaStore queries and
        /// FilesDir, where generated thumbnails are written.
        /// </summary>
        private readonly Context context = Android.App.Application.Context;

        /// <summary>
        /// Maps an image _id to the path of a MediaStore thumbnail of that image. It is filled only
        /// in image-only mode and is read by the merge and by the worker to decide which images
        /// still lack a thumbnail.
        /// </summary>
        private Dictionary<long, string> thumbnailsImages = null;
        /// <summary>
        /// In image-and-video mode both maps are keyed by date_modified * 1000000000 + _id instead,
        /// so they sort newest first and files modified in the same second keep an entry each.
        /// </summary>
        private Dictionary<long, string> thumbnailsImagesAndVideos;

        /// <summary>
        /// Maps an image _id to the image path, filled newest first; paging with Skip/Take follows
        /// this map's enumeration order.
        /// </summary>
        private Dictionary<long, string> originalImages = null;
        /// <summary>
        /// Original image and video paths under the combined date-and-id key, sorted descending.
        /// </summary>
        private Dictionary<long, string> originalImagesAndVideos;

        /// <summary>
        /// The single thumbnail worker and its cancellation source; both are replaced on every
        /// CreateThumbnails* call.
        /// </summary>
        private CancellationTokenSource ctsThumbnailCreation = null;
        private Thread threadThumbnailCreation = null;
        /// <summary>
        /// Set by Initialize; selects which pair of maps GetImagesAsync and the paged overload
        /// merge.
        /// </summary>
        private bool LoadVideos;

        /// <summary>
        /// Loads both media tables. GetImagesAsync then uses the date-keyed maps when loadVideos
        /// is true, and the id-keyed maps otherwise.
        /// </summary>
        public void Initialize(bool loadVideos)
        {
            this.LoadVideos = loadVideos;
            // The id-keyed maps are loaded only for image-only mode; with videos they keep
            // whatever they held before.
            if (!loadVideos)
            {
                this.thumbnailsImages = GetThumbnails();
                this.originalImages = GetOriginalImages();
            }
            // The combined maps are loaded in both modes, so an image-only initialization through
            // this overload still queries the video table.
            this.thumbnailsImagesAndVideos = GetAllThumbnails();
            this.originalImagesAndVideos = GetOriginalVideosandImages();
        }

        /// <summary>
        /// Image-only setup that skips the combined queries; the combined maps stay null, or keep
        /// what an earlier Initialize(bool) loaded.
        /// </summary>
        public void Initialize()
        {
            LoadVideos = false;
            thumbnailsImages = GetThumbnails();
            originalImages = GetOriginalImages();
        }

        /// <summary>
        /// The merge runs synchronously on the calling thread and the finished list is wrapped in a
        /// completed task; in video mode this includes decoding a frame for each .mp4 entry.
        /// </summary>
        public Task<IList<ImageLazy>> GetImagesAsync()
        {
            if (!LoadVideos)
            {
                var images = MergeAndCreateImages(originalImages, thumbnailsImages);
                return Task.FromResult(images);
            }
            else
            {
                var images = MergeAndCreateImages(originalImagesAndVideos, thumbnailsImagesAndVideos);
                return Task.FromResult(images);
            }
        }

        /// <summary>
        /// Processes only entries offset to offset+count-1 of the originals map, e.g. offset 40 and
        /// count 20 yield entries 40 to 59; an offset past the end gives an empty list.
        /// </summary>
        public Task<IList<ImageLazy>> GetImagesAsync(int offset, int count)
        {
            if (!LoadVideos)
            {
                var images = MergeAndCreateImages(originalImages, thumbnailsImages, offset, count);
                return Task.FromResult(images);
            }
            else
            {
                var images = MergeAndCreateImages(originalImagesAndVideos, thumbnailsImagesAndVideos, offset, count);
                return Task.FromResult(images);
            }
        }

        public void CreateThumbnails(int start, int count)
        {
            // Cancellation is checked only between files, so Join blocks the caller until the
            // previous worker finishes its current thumbnail and exits.
            if (threadThumbnailCreation != null && threadThumbnailCreation.IsAlive && ctsThumbnailCreation != null)
            {
                ctsThumbnailCreation.Cancel();
                threadThumbnailCreation.Join();
            }

            // A fresh source per run is captured by the lambda, so the new worker never sees the
            // cancellation meant for the old one.
            var cts = new CancellationTokenSource();
            ctsThumbnailCreation = cts;
            // GetResult drives the async loop to completion on this dedicated thread, so IsAlive
            // stays true until the whole batch ends or is cancelled.
            threadThumbnailCreation = new Thread(() => { CreateNeedThumbnailsAsync(start, count, cts).GetAwaiter().GetResult(); });
            threadThumbnailCreation.Priority = ThreadPriority.Lowest;
            threadThumbnailCreation.Start();
        }

        /// <summary>
        /// Uses the same cancel, join and restart sequence as CreateThumbnails but walks the
        /// combined maps; both methods share one worker slot, so starting either one cancels the
        /// other.
        /// </summary>
        public void CreateThumbnailsImagesAndVideos(int start, int count)
        {
            if (threadThumbnailCreation != null && threadThumbnailCreation.IsAlive && ctsThumbnailCreation != null)
            {
                ctsThumbnailCreation.Cancel();
                threadThumbnailCreation.Join();
            }

            var cts = new CancellationTokenSource();
            ctsThumbnailCreation = cts;
            threadThumbnailCreation = new Thread(() => { CreateNeedThumbnailsImagesAndVideosAsync(start, count, cts).GetAwaiter().GetResult(); });
            threadThumbnailCreation.Priority = ThreadPriority.Lowest;
            threadThumbnailCreation.Start();
        }

        /// <summary>
        /// Reads the MediaStore image thumbnail table; image_id links each thumbnail to its image's
        /// _id, and TryAdd keeps the first thumbnail seen when one image has several.
        /// </summary>
        private Dictionary<long, string> GetThumbnails()
        {
            var result = new Dictionary<long, string>();

            string[] imgColumns = { "_data", "image_id" };

            using (var imgcursor = context.ContentResolver.Query(MediaStore.Images.Thumbnails.ExternalContentUri, imgColumns, null, null, null))
            {
                var dataIndex = imgcursor.GetColumnIndexOrThrow("_data");
                var imageIdIndex = imgcursor.GetColumnIndexOrThrow("image_id");

                while (imgcursor.MoveToNext())
                {
                    var thumbnailPath = imgcursor.GetString(dataIndex);
                    var imageId = imgcursor.GetLong(imageIdIndex);
                    if (!string.IsNullOrWhiteSpace(thumbnailPath))
                    {
                        result.TryAdd(imageId, thumbnailPath);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Queries the image and video media tables rather than a thumbnail table, so its values
        /// are the media file paths and its keys equal those built by GetOriginalVideosandImages
        /// for the same rows.
        /// </summary>
        private Dictionary<long, string> GetAllThumbnails()
        {
            var result = new Dictionary<long, string>();

            string[] imgColumns = { "_data", "date_modified", "_id" };

            using (var imgcursor = context.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, imgColumns, null, null, null))
            {
                var dataIndex = imgcursor.GetColumnIndexOrThrow("_data");
                var ModifiedIndex = imgcursor.GetColumnIndexOrThrow("date_modified");
                var idIndex = imgcursor.GetColumnIndexOrThrow("_id");

                while (imgcursor.MoveToNext())
                {
                    var thumbnailPath = imgcursor.GetString(dataIndex);
                    var ModifiedDate = imgcursor.GetLong(ModifiedIndex);
                    if (!string.IsNullOrWhiteSpace(thumbnailPath))
                    {
                        // With date_modified 5 and _id 42 the key is 5000000042; an image and a
                        // video collide only if both their date and _id match, and TryAdd then
                        // keeps the image.
                        result.TryAdd(ModifiedDate * 1000000000 + imgcursor.GetLong(idIndex), thumbnailPath);
                    }
                }
            }

            string[] videoColumns = { "_data", "date_modified", "_id" };

            using (var imgcursor = context.ContentResolver.Query(MediaStore.Video.Media.ExternalContentUri, videoColumns, null, null, null))
            {
                var dataIndex = imgcursor.GetColumnIndexOrThrow("_data");
                var ModifiedIndex = imgcursor.GetColumnIndexOrThrow("date_modified");
                var idIndex = imgcursor.GetColumnIndexOrThrow("_id");

                while (imgcursor.MoveToNext())
                {
                    var thumbnailPath = imgcursor.GetString(dataIndex);
                    var ModifiedDate = imgcursor.GetLong(ModifiedIndex);
                    if (!string.IsNullOrWhiteSpace(thumbnailPath))
                    {
                        result.TryAdd(ModifiedDate * 1000000000 + imgcursor.GetLong(idIndex), thumbnailPath);
                    }
                }
            }

            // Descending key order puts the newest files first and, within one second, the higher
            // _id first; the new dictionary is filled in that order.
            return result.OrderByDescending(i => i.Key).ToDictionary(i => i.Key, i => i.Value);
        }

        /// <summary>
        /// Image-only originals keyed by _id; the keys carry no date, so the newest-first order
        /// comes only from the query's date_modified DESC sort and insertion order.
        /// </summary>
        private Dictionary<long, string> GetOriginalImages()
        {
            var result = new Dictionary<long, string>();

            string[] orgImgColumns = { "_data", "_id" };
            string orgImgSort = "date_modified DESC";
            using (var orgimgcursor = context.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, orgImgColumns, null, null, orgImgSort))
            {
                var orgImagePathIndex = orgimgcursor.GetColumnIndexOrThrow("_data");
                var orgImageIdIndex = orgimgcursor.GetColumnIndexOrThrow("_id");

                while (orgimgcursor.MoveToNext())
                {
                    string orgImgagePath = orgimgcursor.GetString(orgImagePathIndex);
                    long orgImageId = orgimgcursor.GetLong(orgImageIdIndex);

                    if (!string.IsNullOrWhiteSpace(orgImgagePath))
                    {
                        result.TryAdd(orgImageId, orgImgagePath);
                    }
                }
            }
            return result;
        }

        private Dictionary<long, string> GetOriginalVideosandImages()
        {
            var result = new Dictionary<long, string>();

            string[] orgImgColumns = { "_data", "date_modified", "_id" };
            string orgImgSort = "date_modified DESC";
            using (var orgimgcursor = context.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, orgImgColumns, null, null, orgImgSort))
            {
                var orgImagePathIndex = orgimgcursor.GetColumnIndexOrThrow("_data");
                // Here orgImageId holds date_modified, not _id; the row _id is read through
                // orgImageRowIdIndex.
                var orgImageIdIndex = orgimgcursor.GetColumnIndexOrThrow("date_modified");
                var orgImageRowIdIndex = orgimgcursor.GetColumnIndexOrThrow("_id");

                while (orgimgcursor.MoveToNext())
                {
                    string orgImgagePath = orgimgcursor.GetString(orgImagePathIndex);
                    long orgImageId = orgimgcursor.GetLong(orgImageIdIndex);
                    if (!string.IsNullOrWhiteSpace(orgImgagePath))
                    {
                        result.TryAdd(orgImageId * 1000000000 + orgimgcursor.GetLong(orgImageRowIdIndex), orgImgagePath);
                    }
                }
            }

            string[] orgVideoColumns = { "_data", "date_modified", "_id" };
            orgImgSort = "date_modified DESC";
            // This per-query sort is superseded by the final OrderByDescending, which interleaves
            // images and videos by date.
            using (var orgimgcursor = context.ContentResolver.Query(MediaStore.Video.Media.ExternalContentUri, orgVideoColumns, null, null, orgImgSort))
            {
                var orgImagePathIndex = orgimgcursor.GetColumnIndexOrThrow("_data");
                var orgImageIdIndex = orgimgcursor.GetColumnIndexOrThrow("date_modified");
                var orgImageRowIdIndex = orgimgcursor.GetColumnIndexOrThrow("_id");

                while (orgimgcursor.MoveToNext())
                {
                    string orgImgagePath = orgimgcursor.GetString(orgImagePathIndex);
                    long orgImageId = orgimgcursor.GetLong(orgImageIdIndex);
                    if (!string.IsNullOrWhiteSpace(orgImgagePath))
                    {
                        result.TryAdd(orgImageId * 1000000000 + orgimgcursor.GetLong(orgImageRowIdIndex), orgImgagePath);
                    }
                }
            }

            return result.OrderByDescending(i => i.Key).ToDictionary(i => i.Key, i => i.Value);
        }

        /// <summary>
        /// Builds one ImageLazy per original in map order. A key found in the thumbnail map yields
        /// frame bytes for an .mp4, or otherwise the mapped path, together with an EXIF orientation
        /// loader; a missing key yields the generated-thumbnail path and no orientation loader.
        /// </summary>
        private IList<ImageLazy> MergeAndCreateImages(Dictionary<long, string> originalImages, Dictionary<long, string> thumbnailImages)
        {
            IList<ImageLazy> result = new List<ImageLazy>();
            foreach (var original in originalImages)
            {
                Func<int> thumbnailOrientationLoader = null;
                byte[] thumbnailDataLoader = null;

                string thumbnailPath = original.Value;

                if (thumbnailImages.ContainsKey(original.Key))
                {
                    // A case-sensitive substring test on the original path; every other path,
                    // including other video types, takes the path branch.
                    if (thumbnailPath.Contains(".mp4"))
                    {
                        Bitmap thumb;

                        // API level 29 added the File-and-Size overload; older levels use the path
                        // overload with MicroKind.
                        if ((int)Build.VERSION.SdkInt >= 29)
                        {
                            thumb = ThumbnailUtils.CreateVideoThumbnail(new Java.IO.File(original.Value), new Android.Util.Size(96, 96), null);
                        }
                        else
                        {
                            thumb = ThumbnailUtils.CreateVideoThumbnail(original.Value, ThumbnailKind.MicroKind);
                        }

                        // If no frame can be extracted the bytes stay null, and the item is built
                        // with the video's own path as its thumbnail path.
                        if (thumb != null)
                        {
                            var stream = new MemoryStream();
                            // PNG is lossless, so Android ignores the quality argument 0; the
                            // frame is encoded here, at merge time, not when the item is shown.
                            thumb.Compress(Bitmap.CompressFormat.Png, 0, stream);
                            thumbnailDataLoader = stream.ToArray();
                        }
                    }
                    else
                    {
                        thumbnailPath = thumbnailImages[original.Key];
                    }

                    // The lambda captures thumbnailPath after its final assignment; orientation is
                    // read only when the consumer invokes the loader.
                    thumbnailOrientationLoader = () => GetThumbnailOrientation(original.Value, thumbnailPath);
                }
                else
                {
                    // The expected location of a generated thumbnail; the file may not exist yet,
                    // and CreateFromAbsolutePath falls back to the original until it does.
                    thumbnailPath = GetThumbnailName(original.Value);
                }

                if (thumbnailDataLoader is null)
                    result.Add(CreateFromAbsolutePath(original.Value, thumbnailPath, thumbnailOrientationLoader));
                else
                    result.Add(CreateFromAbsolutePath(original.Value, thumbnailDataLoader, thumbnailOrientationLoader));
            }
            return result;
        }

        private IList<ImageLazy> MergeAndCreateImages(Dictionary<long, string> originalImages, Dictionary<long, string> thumbnailImages, int offset, int count)
        {
            IList<ImageLazy> result = new List<ImageLazy>();
            // Identical to the full merge except that only the requested page of originals is
            // processed.
            foreach (var original in originalImages.Skip(offset).Take(count))
            {
                Func<int> thumbnailOrientationLoader = null;
                byte[] thumbnailDataLoader = null;

                string thumbnailPath = original.Value;

                if (thumbnailImages.ContainsKey(original.Key))
                {
                    if (thumbnailPath.Contains(".mp4"))
                    {
                        Bitmap thumb;

                        if ((int)Build.VERSION.SdkInt >= 29)
                        {
                            thumb = ThumbnailUtils.CreateVideoThumbnail(new Java.IO.File(original.Value), new Android.Util.Size(96, 96), null);
                        }
                        else
                        {
                            thumb = ThumbnailUtils.CreateVideoThumbnail(original.Value, ThumbnailKind.MicroKind);
                        }

                        if (thumb != null)
                        {
                            var stream = new MemoryStream();
                            thumb.Compress(Bitmap.CompressFormat.Png, 0, stream);
                            thumbnailDataLoader = stream.ToArray();
                        }
                    }
                    else
                    {
                        thumbnailPath = thumbnailImages[original.Key];
                    }
                    thumbnailOrientationLoader = () => GetThumbnailOrientation(original.Value, thumbnailPath);
                }
                else
                {
                    thumbnailPath = GetThumbnailName(original.Value);
                }

                if (thumbnailDataLoader is null)
                    result.Add(CreateFromAbsolutePath(original.Value, thumbnailPath, thumbnailOrientationLoader));
                else
                    result.Add(CreateFromAbsolutePath(original.Value, thumbnailDataLoader, thumbnailOrientationLoader));
            }
            return result;
        }

        /// <summary>
        /// Existence is checked each time the thumbnail resolver runs, so an item built before the
        /// worker wrote its file shows the original until that file appears, then the thumbnail.
        /// </summary>
        private ImageLazy CreateFromAbsolutePath(string originalPath, string thumbnailPath, Func<int> thumbnailOrientationLoader)
        {
            return new ImageLazy(() => storageService.LoadData(originalPath), () => storageService.FileExists(thumbnailPath) ? thumbnailPath : originalPath, originalPath, thumbnailOrientationLoader);
        }

        /// <summary>
        /// Overload for in-memory thumbnails: each call returns the bytes captured at merge time,
        /// and the path resolver returns the original path.
        /// </summary>
        private ImageLazy CreateFromAbsolutePath(string originalPath, byte[] ThumbnailDataLoader, Func<int> thumbnailOrientationLoader)
        {
            return new ImageLazy(() => storageService.LoadData(originalPath), () => ThumbnailDataLoader, () => originalPath, originalPath, thumbnailOrientationLoader);
        }

        /// <summary>
        /// Rotation in degrees from EXIF, reading the thumbnail first and the original only when
        /// the thumbnail's orientation is Undefined.
        /// </summary>
        private int GetThumbnailOrientation(string originalPath, string thumbnailPath)
        {
            var orientation = ImageUtils.ExifOrientation(thumbnailPath);
            if (orientation == Orientation.Undefined)
            {
                orientation = ImageUtils.ExifOrientation(originalPath);
            }
            var degrees = ImageUtils.ExifToDegrees(orientation);
            return degrees;
        }

        /// <summary>
        /// Walks entries start to start+end-1 of the id-keyed originals, since end is passed to
        /// Take as a count, and generates files only for images without a MediaStore thumbnail. It
        /// needs an image-only Initialize to have filled both maps.
        /// </summary>
        private async Task CreateNeedThumbnailsAsync(int start, int end, CancellationTokenSource cancellationTokenSource)
        {
            foreach (var original in originalImages.Skip(start).Take(end))
            {
                if (cancellationTokenSource.IsCancellationRequested)
                    return;

                if (!thumbnailsImages.ContainsKey(original.Key))
                    await CreateAndSaveThumbnailIfNotExistAsync(original.Value);
            }
        }

        /// <summary>
        /// Same loop over the combined maps; an entry gets a file only if its key is absent from
        /// the combined thumbnail map.
        /// </summary>
        private async Task CreateNeedThumbnailsImagesAndVideosAsync(int start, int end, CancellationTokenSource cancellationTokenSource)
        {
            foreach (var original in originalImagesAndVideos.Skip(start).Take(end))
            {
                if (cancellationTokenSource.IsCancellationRequested)
                    return;

                if (!thumbnailsImagesAndVideos.ContainsKey(original.Key))
                    await CreateAndSaveThumbnailIfNotExistAsync(original.Value);
            }
        }

        /// <summary>
        /// The thumbnail is named after the original's file name with its extension replaced by
        /// .png inside FilesDir, e.g. /x/IMG_1.jpg becomes FilesDir/IMG_1.png.
        /// </summary>
        private string GetThumbnailName(string originalImagePath)
        {
            var filenameWithoutExtension = Path.GetFileNameWithoutExtension(originalImagePath);
            var thumbnailPath = Path.Combine(context.FilesDir.Path, filenameWithoutExtension + ".png");
            return thumbnailPath;
        }

        private async Task CreateAndSaveThumbnailIfNotExistAsync(string originalImagePath)
        {
            string thumbnailPath = GetThumbnailName(originalImagePath);
            // An existing file is never regenerated, so restarting the worker on an overlapping
            // page costs only existence checks.
            if (!storageService.FileExists(thumbnailPath))
            {
                try
                {
                    var originalBytes = storageService.LoadData(originalImagePath);
                    // Empty or unreadable originals are skipped, and any exception is caught and
                    // ignored so the batch moves on to the next file.
                    if (originalBytes != null && originalBytes.Any())
                    {
                        await storageService.SaveDataAsync(thumbnailPath, ImageUtils.DwarfImage(originalImagePath, originalBytes, 200));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reads the frame at time 0 with MediaMetadataRetriever and returns its pixel size; on any
        /// failure, including no frame, it returns a zero Size.
        /// </summary>
        public Xamarin.Forms.Size GetDimensionsFrom(string path)
        {
            MediaMetadataRetriever retriever = null;
            Bitmap bitmap = null;
            FileInputStream stream = null;
            Xamarin.Forms.Size size = new Xamarin.Forms.Size();
            try
            {
                retriever = new MediaMetadataRetriever();
                stream = new FileInputStream(path);
                retriever.SetDataSource(stream.FD);
                bitmap = retriever.GetFrameAtTime(0);
                size.Height = bitmap.Height;
                size.Width = bitmap.Width;

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on success and failure alike; the null checks cover a constructor that
                // threw before the object was assigned.
                retriever?.Release();
                stream?.Close();
            }
            return size;
        }

        /// <summary>
        /// Both authorization queries return false unconditionally, and RequestAuthorization
        /// completes without doing anything.
        /// </summary>
        public bool IsLimitedAuthorization()
        {
            return false;
        }

        public bool HasFullAuthorization()
        {
            return false;
        }

        public async Task RequestAuthorization()
        {
        }
    }
}
