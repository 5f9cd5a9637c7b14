// Stand-in for the Android head's Services/ImageService.cs: image bytes from an image source, resize, blur and
// colour filters (see Bitmaps: the phone leaves the pixels as they are).
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class ImageService : IImageService
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height) => Bitmaps.Resize(imageData, width, height);

        public Task<byte[]> GetBytesImageSource(ImageSource image) => Bitmaps.FromSourceAsync(image);

        public byte[] BlurTransform(byte[] imageData) => Bitmaps.Blur(imageData);

        public Task<byte[]> ApplyFilterAsync(FilterType filterType, ImageSource originalSource) => Bitmaps.FromSourceAsync(originalSource);
    }
}
