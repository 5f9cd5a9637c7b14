/*
 * Links an image URL to its raw bytes; either value may be null.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public class ImageData
    {
        public string Url { get; }
        public byte[] Data { get; }

        public ImageData(string url, byte[] data)
        {
            Url = url;
            Data = data;
        }
    }
}
