/*
 * Lets shared code pick a file through a separate Android activity, and read or open files by
 * path. PickFileAsync starts FilePickerActivity and returns a task that the activity's static
 * picked or cancelled event completes. Only one TaskCompletionSource is pending at a time, held in
 * a field, so a new pick resolves any earlier waiting one with null. A picked path becomes
 * FileData with a lazy opener. Like the byte-array PickFile overload, that opener reads
 * media-store paths through the ContentResolver and other paths from the file system.
 */
using Android.Content;
using Brarovo.Solrivik.Comun.Services;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using System;
using Android.App;
using Android.Provider;
using Android.Net;
using Brarovo.Solrivik.Comun.Utils;
using Android.Webkit;

namespace Brarovo.Solrivik.Droid.Services
{
    public class FilePickerImplementation : Comun.Services.IFilePicker
    {
        /// <summary>
        /// This is an application context, so every activity started from it needs the NewTask
        /// flag.
        /// </summary>
        readonly Context context;

        public FilePickerImplementation()
        {
            context = Application.Context;
        }

        int requestId;
        TaskCompletionSource<FileData> completionSource;

        public async Task<FileData> PickFile(string[] allowedTypes)
        {
            FileData filedata = await PickFileAsync(allowedTypes);
            return filedata;
        }

        private Task<FileData> PickFileAsync(string[] allowedTypes)
        {
            int id = this.GetRequestId();

            TaskCompletionSource<FileData> ntcs = new TaskCompletionSource<FileData>(id);
            // The new source is swapped in first and the replaced one is resolved with null, so an
            // earlier caller does not wait forever.
            TaskCompletionSource<FileData> previous = Interlocked.Exchange(ref this.completionSource, ntcs);
            if (previous != null)
                previous.TrySetResult(null);

            try
            {
                Intent intent = new Intent(this.context, typeof(FilePickerActivity));
                intent.SetFlags(ActivityFlags.NewTask);
                intent.PutExtra("EXTRA_ALLOWED_TYPES", allowedTypes);
                this.context.StartActivity(intent);

                EventHandler<FilePickerEventArgs> handler = null;
                EventHandler<FilePickerCancelledEventArgs> cancelledHandler = null;

                // Each handler takes the source out of the field and unsubscribes both handlers,
                // so whichever fires first completes this pick exactly once.
                cancelledHandler = (s, e) =>
                {
                    var tcs = Interlocked.Exchange(ref this.completionSource, null);

                    FilePickerActivity.FilePickCancelled -= cancelledHandler;
                    FilePickerActivity.FilePicked -= handler;

                    // An exception faults the task, while a plain cancel completes it with null
                    // rather than marking it cancelled.
                    if (e?.Exception is not null)
                        tcs?.SetException(e.Exception);
                    else
                        tcs?.SetResult(null);
                };

                handler = (s, e) =>
                {
                    var tcs = Interlocked.Exchange(ref this.completionSource, null);

                    FilePickerActivity.FilePickCancelled -= cancelledHandler;
                    FilePickerActivity.FilePicked -= handler;

                    // The opener runs only when the caller asks for content, not at pick time.
                    tcs?.SetResult(new FileData(e.FilePath, e.FileName, () =>
                    {
                        if (IOUtil.IsMediaStore(e.FilePath))
                        {
                            Android.Net.Uri uri = Android.Net.Uri.Parse(e.FilePath);
                            return Android.App.Application.Context.ContentResolver.OpenInputStream(uri);
                        }
                        else
                            return File.OpenRead(e.FilePath);
                    }));
                };
                FilePickerActivity.FilePickCancelled += cancelledHandler;
                FilePickerActivity.FilePicked += handler;
            }
            catch (Exception e)
            {
                this.completionSource.SetException(e);
            }

            return this.completionSource.Task;
        }

        /// <summary>
        /// Returns the current value and then advances it, wrapping instead of overflowing: at
        /// int.MaxValue it returns int.MaxValue, and the next call gets 0.
        /// </summary>
        private int GetRequestId()
        {
            int id = this.requestId;
            if (this.requestId == int.MaxValue)
                this.requestId = 0;
            else
                this.requestId++;

            return id;
        }

        /// <summary>
        /// Reads all content at filePath into memory, choosing ContentResolver or File.OpenRead by
        /// the same IOUtil.IsMediaStore test the picker's opener uses.
        /// </summary>
        public byte[] PickFile(string filePath)
        {
            byte[] content = null;

            if (IOUtil.IsMediaStore(filePath))
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(filePath);
                using (var stream = new MemoryStream())
                {
                    Android.App.Application.Context.ContentResolver.OpenInputStream(uri).CopyTo(stream);
                    content = stream.ToArray();
                }
            }
            else
            {
                using (var stream = new MemoryStream())
                {
                    File.OpenRead(filePath).CopyTo(stream);
                    content = stream.ToArray();
                }
            }

            return content;
        }

        /// <summary>
        /// Opens the file in another app through an ACTION_VIEW intent, with a file URI and a MIME
        /// type guessed from the path.
        /// </summary>
        public void OpenFile(string filePath)
        {
            string mimeType = MimeType.GetMimeTypeByPath(filePath);
            Java.IO.File fileToOpen = new Java.IO.File(filePath);
            fileToOpen.SetReadable(true);

            Intent fileIntent = new Intent();
            fileIntent.SetFlags(ActivityFlags.NewTask);
            fileIntent.SetAction(Intent.ActionView);
            fileIntent.SetDataAndType(Android.Net.Uri.FromFile(fileToOpen), mimeType);

            this.context.StartActivity(fileIntent);
        }
    }

}
