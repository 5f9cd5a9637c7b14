using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HybridWebPage : HybridWebPageXaml
    {
        public HybridWebPage()
        {
            InitializeComponent();
            // The form closes the modal page through the web view's close action.
            HybridWebView.CloseAction = () => BindingContext?.CloseCommand.Execute(null);
        }
    }
}
