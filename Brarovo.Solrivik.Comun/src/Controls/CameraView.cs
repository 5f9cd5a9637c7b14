using System;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// View showing the device camera's preview; the platform renderer draws it. Base of
    /// VideoRecorderView. Its commands reach the renderer as MessagingCenter messages; the
    /// renderer hands the photo taken back through OnTakePhoto.
    /// </summary>
    public class CameraView : View
    {
        public event EventHandler<byte[]> TakePhoto;

        public DeviceRealOrientation LastDeviceOrientation { get; set; }

        public bool Tapped { get; set; }

        public bool FlashActivated { get; set; }

        public CameraType CurrentCamera { get; set; }

        /// <summary>
        /// Takes a photo cropped to a square.
        /// </summary>
        public ICommand TakePhotoCommand => new Command(() => MessagingCenter.Send(this, "TakePhotoEvent", true));

        public ICommand FlashCommand => new Command(() => MessagingCenter.Send(this, "FlashEvent"));

        public ICommand ChangeCameraCommand => new Command(() => MessagingCenter.Send(this, "ChangeCameraEvent"));

        public void OnTakePhoto(byte[] photo)
        {
            TakePhoto?.Invoke(this, photo);
        }

        public void RestartCamera()
        {
            MessagingCenter.Send(this, "RestartCameraEvent");
        }

        public void ContinueLiveCamera()
        {
            MessagingCenter.Send(this, "ContinueLiveCameraEvent");
        }

        public void PauseLiveCamera()
        {
            MessagingCenter.Send(this, "PauseLiveCameraEvent");
        }
    }
}
