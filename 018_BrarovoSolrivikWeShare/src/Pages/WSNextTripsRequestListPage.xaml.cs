using Xamarin.Forms;

using Brarovo.Solrivik.WeShare.Localization;
using Brarovo.Solrivik.WeShare.Model.Model;
using Brarovo.Solrivik.WeShare.Rest.ManagementServices;
using Brarovo.Solrivik.WeShare.Rest;
using Brarovo.Solrivik.Comun.Model.Contract;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSNextTripsRequestListPage : WSNextTripsRequestListPageXaml
    {
		public WSNextTripsRequestListPage()
        {
            // Builds the XAML tree, including ZeroStateView, whose visibility the request list
            // mirrors inversely by reference.
            InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
    }
}
