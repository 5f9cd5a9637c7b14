// Stand-in for the device's download manager (Comun IDownloadManager; on Android the download plugin over the
// system's DownloadManager): a file is fetched with its headers in the background and written to
// PathNameForDownloadedFile(file), else <data>/Download/<last segment of the URL>; while it runs it sits in Queue.
// A finished download is a notice for the next `show`.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class DownloadManager : IDownloadManager
    {
        static readonly HttpClient Client = new HttpClient();

        readonly List<IDownloadFile> queue = new List<IDownloadFile>();

        public IEnumerable<IDownloadFile> Queue
        {
            get
            {
                lock (queue)
                {
                    return queue.ToList();
                }
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public Func<IDownloadFile, string> PathNameForDownloadedFile { get; set; }

        public IDownloadFile CreateDownloadFile(string url) => CreateDownloadFile(url, new Dictionary<string, string>());

        public IDownloadFile CreateDownloadFile(string url, IDictionary<string, string> headers) => new DownloadFile(url, headers);

        /// <summary>
        /// The mobileNetworkAllowed argument is ignored here, so every download may use any
        /// network; the Android download manager behind the plugin keeps the download to Wi-Fi when
        /// it is false.
        /// </summary>
        public void Start(IDownloadFile file, bool mobileNetworkAllowed = true)
        {
            var download = (DownloadFile)file;
            var path = PathNameForDownloadedFile?.Invoke(file)
                ?? Path.Combine(Phone.DataFolderNow, "Download", Path.GetFileName(new Uri(file.Url).LocalPath));
            lock (queue)
            {
                queue.Add(file);
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, file));
            var phone = Phone.Current;
            Task.Run(() => RunAsync(download, path, phone));
        }

        public void Abort(IDownloadFile file)
        {
            var download = (DownloadFile)file;
            download.Cancel.Cancel();
            download.Update(DownloadFileStatus.CANCELABLE, "aborted");
            Remove(file);
        }

        public void AbortAll()
        {
            foreach (var file in Queue)
            {
                Abort(file);
            }
        }

        async Task RunAsync(DownloadFile file, string path, Phone phone)
        {
            try
            {
                file.Update(DownloadFileStatus.IN_PROGRESS, null);
                var request = new HttpRequestMessage(HttpMethod.Get, file.Url);
                foreach (var header in file.Headers ?? new Dictionary<string, string>())
                {
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                // The whole body is read into memory and only then written to the path, whereas
                // Android's download manager writes the file as the data arrives.
                using (var response = await Client.SendAsync(request, file.Cancel.Token))
                {
                    response.EnsureSuccessStatusCode();
                    var bytes = await response.Content.ReadAsByteArrayAsync();
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, bytes);
                    // The byte counts are set only once, after the whole body is in, and the
                    // expected count is the same as the written one. Android's download manager
                    // reports the bytes downloaded so far and the size it expects while the
                    // download runs, so this stub shows no progress in between.
                    file.Written(path, bytes.Length);
                }
                file.Update(DownloadFileStatus.COMPLETED, null);
                phone?.Notice("downloaded: " + path);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException)
            {
                file.Update(DownloadFileStatus.ERROR, e.Message);
                phone?.Notice("download failed: " + file.Url);
            }
            Remove(file);
        }

        void Remove(IDownloadFile file)
        {
            bool removed;
            lock (queue)
            {
                removed = queue.Remove(file);
            }
            if (removed)
            {
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, file));
            }
        }

        sealed class DownloadFile : IDownloadFile
        {
            public DownloadFile(string url, IDictionary<string, string> headers)
            {
                Url = url;
                Headers = headers;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public CancellationTokenSource Cancel { get; } = new CancellationTokenSource();

            public string Url { get; }

            public string DestinationPathName { get; private set; }

            public IDictionary<string, string> Headers { get; }

            public DownloadFileStatus Status { get; private set; } = DownloadFileStatus.NOT_STARTED;

            public string StatusDetails { get; private set; }

            public float TotalBytesExpected { get; private set; }

            public float TotalBytesWritten { get; private set; }

            public void Update(DownloadFileStatus status, string details)
            {
                Status = status;
                StatusDetails = details;
                Changed(nameof(Status));
                Changed(nameof(StatusDetails));
            }

            public void Written(string path, long length)
            {
                DestinationPathName = path;
                TotalBytesExpected = TotalBytesWritten = length;
                Changed(nameof(DestinationPathName));
                Changed(nameof(TotalBytesExpected));
                Changed(nameof(TotalBytesWritten));
            }

            void Changed([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
