using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Brarovo.Solrivik.Comun.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// one default constructor
        /// </summary>
        public ErrorPopupPage()
        {
            // BindingContext is not set here; the caller must assign an ErrorPopupViewModel before
            // the back button is pressed, or the cast fails.
            InitializeComponent();
        }

        /// <summary>
        /// gets called when native backbutton gets pressed
        /// return true to disable it
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ((ErrorPopupViewModel)BindingContext).Close();

            // False leaves the back press unhandled after Close().
            return false;
        }
    }
}
