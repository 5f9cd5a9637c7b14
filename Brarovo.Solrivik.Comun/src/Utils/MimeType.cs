using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// MIME types of the files the app sends, downloads and opens, by extension (with the dot,
    /// lower case).
    /// </summary>
    public static class MimeType
    {
        private const string MIME_TYPE_JPG = "image/jpeg";
        private const string MIME_TYPE_GIF = "image/gif";
        private const string MIME_TYPE_DEFAULT = "application/octet-stream";

        public static readonly IDictionary<string, string> ExtensionToApplicationType = new Dictionary<string, string>
        {
            { ".jpg", MIME_TYPE_JPG },
            { ".jpeg", MIME_TYPE_JPG },
            { ".png", "image/png" },
            { ".gif", MIME_TYPE_GIF },
            { ".bmp", "image/bmp" },
            { ".webp", "image/webp" },
            { ".heic", "image/heic" },
            { ".mp4", "video/mp4" },
            { ".mov", "video/quicktime" },
            { ".3gp", "video/3gpp" },
            { ".mp3", "audio/mpeg" },
            { ".m4a", "audio/mp4" },
            { ".pdf", "application/pdf" },
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".ppt", "application/vnd.ms-powerpoint" },
            { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { ".txt", "text/plain" },
            { ".csv", "text/csv" },
            { ".html", "text/html" },
            { ".json", "application/json" },
            { ".zip", "application/zip" },
            { ".pkpass", "application/vnd.apple.pkpass" }
        };

        public static string GetMimeTypeJpg()
        {
            return MIME_TYPE_JPG;
        }

        public static string GetMimeTypeGif()
        {
            return MIME_TYPE_GIF;
        }

        /// <summary>
        /// MIME type from the path's extension; an unknown or missing extension gives
        /// application/octet-stream.
        /// </summary>
        public static string GetMimeTypeByPath(string path)
        {
            var extension = string.IsNullOrEmpty(path) ? string.Empty : Path.GetExtension(path).ToLowerInvariant();
            return ExtensionToApplicationType.TryGetValue(extension, out var mimeType) ? mimeType : MIME_TYPE_DEFAULT;
        }

        /// <summary>
        /// Extension, with the dot, of the first entry with that MIME type ("image/jpeg" gives
        /// ".jpg"); an unknown type gives an empty string.
        /// </summary>
        public static string GetExtensionByMimeType(string mimeType)
        {
            var entry = ExtensionToApplicationType.FirstOrDefault(x => x.Value == mimeType?.ToLowerInvariant());
            return entry.Key ?? string.Empty;
        }
    }
}
