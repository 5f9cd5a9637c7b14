/*
 * While the page is visible, it hides the root slide-up menu, starts video setup on the bound view
 * model and unlocks orientation; leaving relocks orientation and restores the menu.
 */
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	public partial class VideoPage
    {
        public VideoPage()
        {
            InitializeComponent();
        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
			RootPage.Instance().HideSlideUpMenu();
            // The task is not awaited, so the page appears before video setup finishes.
            BindingContext.InitializeVideoAsync().ConfigureAwait(false);
            DeviceOrientationService.UnlockOrientation();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
            DeviceOrientationService.LockOrientation();
            RootPage.Instance().ShowSlideUpMenu();
		}
	}

	public class VideoPageXaml : ModelBoundContentPage<ViewModels.VideoViewModel>
	{
	}
}
