using Autofac;
using Comun.ComunAppInet.Storages;
using Brarovo.Solrivik.Feedbacks;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Messages.Product;
using Brarovo.Solrivik.ViewModels.AutoCompletion;
using Brarovo.Solrivik.ViewModels.Element;
using Brarovo.Solrivik.ViewModels.Search;
using Xamarin.Forms.Internals;
using Brarovo.Solrivik.ViewModels.Banner;

namespace Brarovo.Solrivik.Pages
{
    [global::Xamarin.Forms.Xaml.XamlFilePath("Pages/Search/SearchPage.xaml")]
    public partial class SearchPage : global::Brarovo.Solrivik.Pages.SearchPageXaml
    {
    }
}
