// Stand-in for the Android head's Services/ImageViewerService.cs: the image viewer is another activity; on the phone
// opening it is a notice for the next `show`.
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class ImageViewerService : IImageViewerService
    {
        public void View(List<string> images, string currentImage, IDictionary<string, string> headers = null)
        {
            Phone.Current.Notice($"image viewer: {currentImage} ({images?.Count ?? 0} images)");
        }

        public void View(string image, IDictionary<string, string> headers = null)
        {
            Phone.Current.Notice("image viewer: " + image);
        }
    }
}
