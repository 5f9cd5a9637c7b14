using Brarovo.Solrivik.InStories.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ISFeedEditPage : ISFeedEditPageXaml
    {
    }
}
