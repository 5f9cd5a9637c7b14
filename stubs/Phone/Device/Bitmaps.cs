// Stand-in for Android's Bitmap (BitmapFactory, Canvas, RenderScript) as the Android head's image services use it,
// and for Forms' image source handlers. The phone has no graphics library: an image's bytes are read from its
// source as they are, and pixel work (scaling, cropping, blur, colour filters) leaves the encoded image unchanged.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    static class Bitmaps
    {
        static readonly HttpClient Http = new HttpClient();

        public static byte[] Resize(byte[] imageData, float width, float height) => imageData;

        public static byte[] Blur(byte[] imageData) => imageData;

        // The cropper's frame of ratioX:ratioY over the picture: the phone draws no frame, the crop is the whole picture.
        public static byte[] Crop(byte[] imageData, int ratioX, int ratioY) => imageData;

        // The bytes of a file, stream or URI image source (null for another kind, as Android's handlers give no bitmap).
        public static async Task<byte[]> FromSourceAsync(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return File.Exists(file.File) ? File.ReadAllBytes(file.File) : null;
                case StreamImageSource stream:
                    using (var data = await stream.Stream(CancellationToken.None))
                    using (var copy = new MemoryStream())
                    {
                        await data.CopyToAsync(copy);
                        return copy.ToArray();
                    }
                case UriImageSource uri:
                    return await Http.GetByteArrayAsync(uri.Uri);
                default:
                    return null;
            }
        }
    }
}
