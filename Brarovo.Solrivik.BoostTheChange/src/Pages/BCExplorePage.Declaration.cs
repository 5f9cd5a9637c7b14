using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCExplorePage : BCExplorePageXaml, IClosable
    {
    }
}
