using System.IO;
using System.Threading;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Utils
{
    public static class ImageSourceUtils
    {
        /// <summary>
        /// The bytes of a picked photo: a stream source is read whole, a file source from its
        /// file; any other source gives null.
        /// </summary>
        public static byte[] ImageSourceToBytes(ImageSource source)
        {
            switch (source)
            {
                case StreamImageSource streamSource:
                    using (var stream = streamSource.Stream(CancellationToken.None).Result)
                    using (var memoryStream = new MemoryStream())
                    {
                        stream.CopyTo(memoryStream);
                        return memoryStream.ToArray();
                    }
                case FileImageSource fileSource when File.Exists(fileSource.File):
                    return File.ReadAllBytes(fileSource.File);
                default:
                    return null;
            }
        }
    }
}
