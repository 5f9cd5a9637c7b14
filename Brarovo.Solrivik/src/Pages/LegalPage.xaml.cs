using System.Linq;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The legal terms: each advice with its checkbox and its document; accept sends the checked
    /// ones, continue (only showing) or back closes the page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegalPage : LegalPageXaml
    {
        public LegalPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            BindingContext.Initialize(this);
        }

        /// <summary>
        /// Closes the page: pops it, or closes it when it was shown modally.
        /// </summary>
        public void CloseView()
        {
            if (Navigation.ModalStack.Contains(this) || (Parent is Xamarin.Forms.NavigationPage navigationPage && Navigation.ModalStack.Contains(navigationPage)))
            {
                Navigation.PopModalAsync();
            }
            else
            {
                Navigation.PopAsync();
            }
        }
    }
}
