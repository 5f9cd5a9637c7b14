using Brarovo.Solrivik.Tablon.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBSearchPage : TBSearchPageXaml
    {
        public TBSearchPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // Runs on every appearance; BindingContext must already be a TBSearchViewModel, or
            // the cast throws.
            base.OnAppearing();
            ((TBSearchViewModel)this.BindingContext).Initialize();
        }
    }
}
