// Stand-in for the Android head's Services/PicturePickerService.cs: the gallery picker and the camera are the
// phone's picker (`show` tells it is open, `pick <file>` answers it, `back` cancels it).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class PicturePickerService : IPicturePickerService
    {
        // The picked picture (this phone's picker takes one file at a time); null when cancelled, as on Android.
        public async Task<IEnumerable<byte[]>> GetImageStreamsAsync(int maxImages)
        {
            var file = await Phone.Current.RequestPick("picture");
            if (file == null)
            {
                return null;
            }
            var images = new List<byte[]>();
            if (maxImages > 0)
            {
                images.Add(File.ReadAllBytes(file));
            }
            return images;
        }

        // The phone has one picker: the system's is the same.
        public Task<IEnumerable<byte[]>> GetImageStreamSystemPickerAsync(int maxImages) => GetImageStreamsAsync(maxImages);

        public async Task<byte[]> GetImageFromCameraAsync()
        {
            var file = await Phone.Current.RequestPick("photo (camera)");
            return file == null ? null : File.ReadAllBytes(file);
        }

        public Task<byte[]> GetByteArrayFromImageSourceAsync(ImageSource source) => Bitmaps.FromSourceAsync(source);
    }
}
