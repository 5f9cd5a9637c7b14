using System;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// The camera step of a new observation / evidence: opens the device camera
    /// (IPicturePickerService.GetImageFromCameraAsync) as soon as it first appears; the photo goes
    /// to TakePhotoCameraCommand (sent as MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO, page
    /// closes). A cancelled camera leaves the page with its button to try again and the close icon.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationPhotoPage : BCObservationPhotoPageXaml
    {
        private readonly IPicturePickerService picturePickerService = DependencyService.Get<IPicturePickerService>();

        private bool cameraOpenedOnce;
        private bool cameraOpen;

        public BCObservationPhotoPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BCRootPage.RootPageInstance?.HideBottomMenu();
            if (!cameraOpenedOnce)
            {
                cameraOpenedOnce = true;
                OpenCamera();
            }
        }

        private void TakePhotoButton_Clicked(object sender, EventArgs e)
        {
            OpenCamera();
        }

        private async void OpenCamera()
        {
            if (cameraOpen || picturePickerService == null)
            {
                return;
            }
            cameraOpen = true;
            try
            {
                byte[] photo = await picturePickerService.GetImageFromCameraAsync();
                if (photo != null && photo.Length > 0)
                {
                    BindingContext?.TakePhotoCameraCommand?.Execute(photo);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e);
            }
            finally
            {
                cameraOpen = false;
            }
        }
    }
}
