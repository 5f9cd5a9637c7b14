/*
 * Wires the terms page to its view model while it is visible: on appearing it hooks the navigation
 * bar's left icon to BackwardTap and starts InitAsync without awaiting it, and the hardware back
 * key goes to the same handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TBTermsPage : TBTermsPageXaml
	{
		public TBTermsPage ()
		{
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			NavigationBar.OnLeftIconClicked += BindingContext.BackwardTap;
			BindingContext.InitAsync().ConfigureAwait(false);

		}


		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Unhooking here keeps repeated appearances from stacking handlers.
			NavigationBar.OnLeftIconClicked -= BindingContext.BackwardTap;
		}

		protected override bool OnBackButtonPressed()
		{
			BindingContext.BackwardTap();
			return true;
		}
	}

	public class TBTermsPageXaml: ModelBoundContentPage<TBTermsViewModel> { };
}
