/*
 * Builds the item template for the projects page, a factory that makes a BCProjectView with fixed
 * margins and a 48-unit height request.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BCProjectsPage : BCProjectsPageXaml
	{
		private DataTemplate CreateProjectTemplate()
		{
			// The lambda runs once for each item, so no view is shared.
			return new DataTemplate(() => new BCProjectView
			{
				Margin = new Thickness(16, 1, 16, 15),
				HeightRequest = 48
			});
		}
	}
}
