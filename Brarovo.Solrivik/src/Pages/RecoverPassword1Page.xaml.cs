/*
 * Xamarin.Forms page that resets its binding context's user name and submitted flag whenever it
 * leaves the screen.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoverPassword1Page : RecoverPassword1PageXaml
    {
        public RecoverPassword1Page() => InitializeComponent();

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Reset here so that the next visit starts with an empty, unsubmitted form.
            BindingContext.UserName = string.Empty;
            BindingContext.IsSummited = false;
        }
    }
}
