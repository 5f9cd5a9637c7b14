using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels.Helper;
using Brarovo.Solrivik.Comun.Controls.Tag;
using Brarovo.Solrivik.Comun.Controls.SideMenuLayout;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Controls.FlowListViewWrapper;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.BoostTheChange.Pages.Explore;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCExplorePage : BCExplorePageXaml, IClosable
    {
    }
}
