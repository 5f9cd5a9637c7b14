/*
 * Loads solidarity items when the page appears and requests more when the last listed item scrolls
 * into view; the item-appearing handler is attached on appearing and detached on disappearing.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.ViewModels;
using System.Linq;
using Xamarin.Forms;


namespace Brarovo.Solrivik.Pages
{
	public partial class SolidarityNewsPage : SolidarityNewsPageXaml
	{
		public SolidarityNewsPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Paired with the removal in OnDisappearing so that repeated visits don't stack
			// handlers.
			FlowListView.FlowItemAppearing += OnItemAppearing;

			// Refrescamos datos
			BindingContext.Init(false);
			BindingContext.GetSolidarityListAsync(0).ConfigureAwait(false);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			FlowListView.FlowItemAppearing -= OnItemAppearing;
		}

		private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			var viewModel = (sender as FlowListView)?.BindingContext as SolidarityNewsViewModel;

			if (viewModel.HasUpdate)
			{
				var solidarityItem = e.Item as SolidarityItem;
				// Matching the view model's last item means only the final row triggers another
				// fetch.
				if (solidarityItem != null && viewModel?.SolidaritiesItem != null && viewModel.SolidaritiesItem.LastOrDefault() == solidarityItem)
				{
						viewModel.GetSolidarityListAsync(0).ConfigureAwait(false);
				}
			}
		}
	}
}
