/*
 * Code-behind that only loads the page's compiled XAML; ZCHHomePageXaml sets its model type.
 */
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZCHHomePage : ZCHHomePageXaml
    {
        public ZCHHomePage()
        {
            InitializeComponent();
        }
    }
}
