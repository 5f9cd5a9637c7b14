using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Access to the services related to image optimization
    /// </summary>
    public class ImageService
    {
        /// <summary>
        /// Resize image
        /// </summary>
        public static byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            // Both methods look up the platform implementation on every call, so it must be
            // registered with DependencyService.
            return DependencyService.Get<IImageService>().ResizeImage(imageData, width, height);
        }

        /// <summary>
        /// Blur the image
        /// </summary>
        public static byte[] BlurTransform(byte[] imageData)
        {
            return DependencyService.Get<IImageService>().BlurTransform(imageData);
        }
    }
}
