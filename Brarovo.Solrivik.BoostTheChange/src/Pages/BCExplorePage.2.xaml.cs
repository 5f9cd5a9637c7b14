/*
 * Defines the explore page through an intermediate class that fixes the generic base view to its
 * view model type; the page adds the closable interface and builds its compiled XAML when
 * constructed.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Pages.Projects;
using Brarovo.Solrivik.BoostTheChange.Service.Service;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.BoostTheChange.ViewModel;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCExplorePage : BCExplorePageXaml, IClosable
    {
		public BCExplorePage()
        {
			// Creates the controls declared in the page's XAML, so it must run before any named
			// control is used.
			InitializeComponent();
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCExplorePageXaml : BaseSmartHistoryView<BCExplorePageViewModel>
    {
        public BCExplorePageXaml()
        {
		}
    }

}
