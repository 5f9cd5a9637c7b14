using Brarovo.Solrivik.InStories.Models;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlFilePath("Pages/Feed/ISFeedDetailPage.xaml")]
    public partial class ISFeedDetailPage : ISFeedDetailPageXaml
    {
    }
}
