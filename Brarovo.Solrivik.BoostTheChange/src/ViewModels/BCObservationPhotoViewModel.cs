/*
 * Hands a photo taken on the camera screen back to whoever listens and closes this screen. The
 * camera command receives the photo bytes, broadcasts them through MessagingCenter under a fixed
 * message key, raises RefreshCamera, and then pops this page without animation. Cancelling only
 * pops the page.
 */
namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    using Brarovo.Solrivik.Comun.ViewModels;

    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Xamarin.Forms;

    public class BCObservationPhotoViewModel : NoTrackingBaseViewModel
    {
        private ImageSource userGalleryImageSource;

        public event EventHandler<bool> RefreshCamera;

        public ImageSource UserGalleryImageSource
        {
            get { return this.userGalleryImageSource; }
            set
            {
                this.SetProperty(ref this.userGalleryImageSource, value);
            }
        }

        public ICommand TakePhotoCameraCommand { get; private set; }

        public ICommand TakePhotoGalleryCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public BCObservationPhotoViewModel()
        {
            this.TakePhotoCameraCommand = new Command<byte[]>(this.TakePhotoCameraCommandHandler);
            this.CancelCommand = new Command(this.CancelCommandHandler);
        }

        private async Task ImageFromCameraAsync(byte[] photo)
        {
            MessagingCenter.Send(photo, "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO");
            // The flag passed to RefreshCamera subscribers is true only when the app runs on
            // Android.
            this.RefreshCamera?.Invoke(this, (Device.RuntimePlatform == Device.Android));
            await this.Navigation.PopAsync(false);
        }

        private void TakePhotoCameraCommandHandler(byte[] photo)
        {
            // The returned task is not awaited, so the handler returns before the message is sent
            // or the page is popped.
            this.ImageFromCameraAsync(photo).ConfigureAwait(false);
        }

        private void CancelCommandHandler()
        {
            this.Navigation.PopAsync(false);
        }
    }
}
