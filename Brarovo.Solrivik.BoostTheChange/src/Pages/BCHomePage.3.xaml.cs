using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlFilePath("Pages/Home/BCHomePage.xaml")]
    public partial class BCHomePage : BCHomePageXaml
    {
    }
}
