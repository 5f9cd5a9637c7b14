/*
 * Each time the page appears, it restores the header bar's horizontal scroll, marks the ZH site as
 * current, and reinitializes the binding context unless OnFirstAppearing has just set the flag.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZHTrendsPage : ZHTrendsPageXaml
	{
		/// <summary>
		/// Set by OnFirstAppearing and cleared by every OnAppearing, so it skips at most one
		/// reinitialization.
		/// </summary>
		bool isFirstAppearing;

		public ZHTrendsPage()
		{
			InitializeComponent();
		}

		protected override void OnFirstAppearing()
		{
			base.OnFirstAppearing();
			isFirstAppearing = true;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Update header bar position
			if (BindingContext?.ZHHeaderItem != null)
			{
				ZHHeaderView.ScrollTo(BindingContext.ZHHeaderItem.CurrentScrollX);
			}

			SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;

			if (!isFirstAppearing)
			{
				// Not awaited, so OnAppearing returns before initialization finishes.
				BindingContext.InitializeAsync().ConfigureAwait(false);            
			}

			isFirstAppearing = false;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
	}
}
