using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCSearchPage : BCSearchPageXaml, IClosable
    {
    }
}
