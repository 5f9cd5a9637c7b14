/*
 * Builds the page from compiled XAML, and each time it leaves the screen it resets the binding
 * context's UserName and IsSummited.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoverPasswordCandidatePage : RecoverPasswordCandidatePageXml
    {
        public RecoverPasswordCandidatePage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resetting here means a later visit starts from an empty, unsubmitted state.
            BindingContext.UserName = string.Empty;
            BindingContext.IsSummited = false;
        }
    }
}
