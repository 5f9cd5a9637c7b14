/*
 * Page that builds its controls from XAML when constructed and adds nothing when shown.
 */
using Xamarin.Forms;


namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSNextTripsRequestListPage : WSNextTripsRequestListPageXaml
    {
		public WSNextTripsRequestListPage()
        {
            // Must run before any named control is used.
            InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
    }
}
