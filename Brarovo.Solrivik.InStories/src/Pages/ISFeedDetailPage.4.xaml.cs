using Brarovo.Solrivik.InStories.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlFilePath("Pages/Feed/ISFeedDetailPage.xaml")]
    public partial class ISFeedDetailPage : ISFeedDetailPageXaml
    {
    }
}
