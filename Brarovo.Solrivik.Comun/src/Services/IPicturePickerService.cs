/*
 * Returns image bytes from a picker capped at maxImages, from the system's own picker with the
 * same cap, from the camera, or from a Xamarin.Forms ImageSource.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IPicturePickerService
    {
            Task<IEnumerable<byte[]>> GetImageStreamsAsync(int maxImages);

            /// <summary>
            /// The photos chosen in the system's own picker.
            /// </summary>
            Task<IEnumerable<byte[]>> GetImageStreamSystemPickerAsync(int maxImages);
            Task<byte[]> GetImageFromCameraAsync();

            Task<byte[]> GetByteArrayFromImageSourceAsync(ImageSource source);
     }
}
