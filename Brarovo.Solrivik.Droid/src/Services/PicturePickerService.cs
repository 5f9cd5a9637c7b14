/*
 * Launches the Android gallery picker and the camera from the Forms MainActivity and returns Tasks
 * backed by TaskCompletionSource objects stored on that activity. This file only creates those
 * sources; each returned Task finishes only when something else completes the matching source on
 * the activity. The camera path writes into a GUID-named temp JPEG that is exposed through a
 * FileProvider and kept in activity.cameraFile. It can also turn a Forms ImageSource into JPEG
 * bytes.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using AndroidX.Core.Content;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Droid.Utils;
using Java.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace Brarovo.Solrivik.Droid.Services
{
    public class PicturePickerService : IPicturePickerService
    {
        public Task<IEnumerable<byte[]>> GetImageStreamsAsync(int maxImages)
        {
            // Create the picker intent
            Intent intent = new Intent(Intent.ActionGetContent, MediaStore.Images.Media.ExternalContentUri);
            intent.SetType("image/*");
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
            // The "as" cast yields null when Forms.Context is not a MainActivity, and the next
            // line would then throw NullReferenceException.
            MainActivity? activity = Forms.Context as MainActivity;
            // The limit is only stored on the activity; nothing in this method enforces it.
            activity.GalleryMaxImages = maxImages;

            // Define a task completion source, to return the image streams when finished
            activity.ImagePickerTaskCompletionSource = new TaskCompletionSource<IEnumerable<byte[]>>();

            // Launch picker in the activity
            const int PICK_IMAGE_ID = 1000;
            // Request code 1000 tells this result apart from the camera's 1001. A second call
            // replaces the stored completion source, so the activity no longer holds the earlier
            // task's source.
            activity.StartActivityForResult(
                Intent.CreateChooser(intent, "Select Picture"), PICK_IMAGE_ID);

            // Return the task
            return activity.ImagePickerTaskCompletionSource.Task;
        }

        public Task<byte[]> GetImageFromCameraAsync()
        {
            // Create the picker intent
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            MainActivity activity = Forms.Context as MainActivity;

            File outputDir = activity.GetExternalFilesDir(null);
            // The temp file sits in app-specific external storage, which needs no storage
            // permission, and is kept on the activity so the captured photo can be found later.
            activity.cameraFile = File.CreateTempFile(System.Guid.NewGuid().ToString(), ".jpg", outputDir);

            // The authority is the package name plus ".fileprovider", for example "a.b" gives
            // "a.b.fileprovider". It must match a provider declared for the app, or GetUriForFile
            // fails.
            var uri = FileProvider.GetUriForFile(Forms.Context,
              Forms.Context.ApplicationContext.PackageName + ".fileprovider",
              activity.cameraFile);
            // ExtraOutput makes the camera app write the full-size photo to this URI instead of
            // returning only a thumbnail.
            intent.PutExtra(MediaStore.ExtraOutput, uri);

            // Define a task completion source, to return the image streams when finished
            activity.CameraTaskCompletionSource = new TaskCompletionSource<byte[]>();

            // Launch picker in the activity
            const int PICK_IMAGE_ID = 1001;
            activity.StartActivityForResult(intent, PICK_IMAGE_ID);

            // Return the task
            return activity.CameraTaskCompletionSource.Task;
        }

        public async Task<byte[]> GetByteArrayFromImageSourceAsync(ImageSource source)
        {
            Bitmap originalBitmap = await ImageUtils.GetBitmapFromImageSourceAsync(source, Android.App.Application.Context);
            // An image that cannot be loaded yields null rather than an empty array.
            if (originalBitmap == null) return null;
            var bitmap = originalBitmap;
            var stream = new MemoryStream();
            // The output is always JPEG at quality 100, whatever the source format was.
            bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
            return stream.ToArray();
        }

        public Task<IEnumerable<byte[]>> GetImageStreamSystemPickerAsync(int maxImages)
        {
            return null;
        }

        public Task<string[]> OpenLibrarySelection()
        {
            return null;
        }
    }
}
