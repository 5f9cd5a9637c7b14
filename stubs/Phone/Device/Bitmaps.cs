// Stand-in for Android's Bitmap (BitmapFactory, Canvas, RenderScript) as the Android head's image services use it,
// and for Forms' image source handlers. An image's bytes are read from its source as they are; cropping decodes,
// cuts and encodes the picture again with SkiaSharp, while the other pixel work (scaling, blur, colour filters)
// leaves the encoded image unchanged.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    static class Bitmaps
    {
        static readonly HttpClient Http = new HttpClient();

        public static byte[] Resize(byte[] imageData, float width, float height) => imageData;

        public static byte[] Blur(byte[] imageData) => imageData;

        // The cropper's frame of ratioX:ratioY over the picture where the cropper first puts it (nobody moves it on the
        // phone): the largest centred rectangle of that ratio (the whole picture when a ratio is 0), encoded as the
        // source was (PNG or JPEG). Bytes that are no picture stay as they are, as the renderer's failed crop leaves them.
        public static byte[] Crop(byte[] imageData, int ratioX, int ratioY)
        {
            using (var data = SKData.CreateCopy(imageData))
            using (var codec = SKCodec.Create(data))
            {
                if (codec == null)
                {
                    return imageData;
                }
                using (var bitmap = SKBitmap.Decode(codec))
                {
                    int width = bitmap.Width, height = bitmap.Height;
                    if (ratioX != 0 && ratioY != 0)
                    {
                        width = Math.Min(bitmap.Width, bitmap.Height * ratioX / ratioY);
                        height = Math.Min(bitmap.Height, bitmap.Width * ratioY / ratioX);
                    }
                    var frame = SKRectI.Create((bitmap.Width - width) / 2, (bitmap.Height - height) / 2, width, height);
                    var format = codec.EncodedFormat == SKEncodedImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg;
                    using (var image = SKImage.FromBitmap(bitmap))
                    using (var cropped = image.Subset(frame))
                    using (var encoded = cropped.Encode(format, 100))
                    {
                        return encoded.ToArray();
                    }
                }
            }
        }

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
