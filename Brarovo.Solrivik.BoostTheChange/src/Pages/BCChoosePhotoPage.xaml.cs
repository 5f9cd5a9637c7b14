using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// The in-app photo library (when the create pages do not use the system picker):
    /// a grid of the device's photos; a tap sends the photo back
    /// (MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY) and closes.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCChoosePhotoPage : BCChoosePhotoPageXaml
    {
        public BCChoosePhotoPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BCRootPage.RootPageInstance?.HideBottomMenu();
        }
    }
}
