// Stand-in for the Xamarin.FFImageLoading package (not served here): the shared image service's pause switch and the transformation contract.
namespace FFImageLoading
{
    // The one image service of the app. There is no download queue here, so pausing only records
    // whether image loading is currently held back (lists pause it while flinging).
    public class ImageService
    {
        static readonly ImageService instance = new ImageService();

        public static ImageService Instance => instance;

        // True between SetPauseWork(true) and SetPauseWork(false).
        public bool IsPaused { get; private set; }

        // cancelExisting would drop queued downloads; there are none to drop.
        public void SetPauseWork(bool pauseWork, bool cancelExisting = false)
        {
            IsPaused = pauseWork;
        }
    }
}

namespace FFImageLoading.Work
{
    // A change applied to a loaded image (circle, rounded corners, crop). The stand-ins only hold
    // their settings: there is no bitmap pipeline to run them in.
    public interface ITransformation
    {
    }
}
