/*
 * Holds one named binary part with its file name and content type; the type is either inferred
 * from the file name or given explicitly.
 */
using System.Net.Http.Headers;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Services
{
    public class MediaPart
    {
        public string Key { get; }
        public string FileName { get; }
        public byte[] Data { get; }
        public MediaTypeHeaderValue MediaTypeHeaderValue { get; set; }

        public MediaPart(string key, string fileName, byte[] data)
        {
            Key = key;
            FileName = fileName;
            Data = data;
            MediaTypeHeaderValue = GetMediaTypeHeaderValue(fileName);
        }

        public MediaPart(string key, string fileName, byte[] data, string mediaTypeHeaderValue)
        {
            Key = key;
            FileName = fileName;
            Data = data;
            // Unlike the inferring constructor, an invalid or null media type string here makes
            // MediaTypeHeaderValue throw instead of falling back.
            MediaTypeHeaderValue = new MediaTypeHeaderValue(mediaTypeHeaderValue);
        }

        MediaTypeHeaderValue GetMediaTypeHeaderValue(string fileName)
        {
            MediaTypeHeaderValue.TryParse(MimeType.GetMimeTypeByPath(fileName), out var mediaTypeHeaderValue);
            if (mediaTypeHeaderValue == null)
            {
                // default
                mediaTypeHeaderValue = new MediaTypeHeaderValue("*/*");
            }
            return mediaTypeHeaderValue;
        }
    }
}
