namespace Brarovo.Solrivik.Comun.Model
{
    /// <summary>
    /// A document to download: its server path (which gives the file name) and its address; a
    /// listed document also has a title, the name it is listed by and a MIME type.
    /// </summary>
    public class DownloadItem : ObservableObject
    {
        public string Title { get; }

        public string Path { get; }

        public string Url { get; }

        public string MimeType { get; }

        public string OriginalName { get; }

        public string FileName => string.IsNullOrEmpty(Path) ? null : System.IO.Path.GetFileName(Path);

        public DownloadItem(string path, string url)
        {
            Path = path;
            Url = url;
        }

        public DownloadItem(string title, string path, string url, string mimeType) : this(path, url)
        {
            Title = title;
            OriginalName = path;
            MimeType = mimeType;
        }
    }

    /// <summary>
    /// Progress of a download as shown by the download page.
    /// </summary>
    public class DownloadItemProgress : ObservableObject
    {
        private string downloadText;
        private double percentage;
        private bool isCompleted;

        public string DownloadText
        {
            get => downloadText;
            set => SetProperty(ref downloadText, value);
        }

        /// <summary>
        /// From 0 to 1.
        /// </summary>
        public double Percentage
        {
            get => percentage;
            set => SetProperty(ref percentage, value);
        }

        public bool IsCompleted
        {
            get => isCompleted;
            set => SetProperty(ref isCompleted, value);
        }
    }
}
