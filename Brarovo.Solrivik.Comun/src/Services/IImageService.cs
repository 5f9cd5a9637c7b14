/*
 * Image byte operations: resizing to a width and height, blurring, reading bytes from an
 * ImageSource, and applying a FilterType filter asynchronously.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Enums;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IImageService
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
        Task<byte[]> GetBytesImageSource(ImageSource image);
        byte[] BlurTransform(byte[] imageData);
        Task<byte[]> ApplyFilterAsync(FilterType filterType, ImageSource originalSource);
    }
}
