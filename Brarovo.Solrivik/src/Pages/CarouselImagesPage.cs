/*
 * Full-screen image carousel presented modally. Device orientation is unlocked while the page is
 * visible and locked again when it disappears. The bound image width follows the screen width on
 * appearing and on each orientation change. Carousel swiping is allowed only while the zoom view
 * is at its minimum zoom.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Pages
{
    public partial class CarouselImagesPage : CarouselImagesPageXaml
    {
		private const double MIN_SCALE = 1d;
		private const double MAX_SCALE = 8d;
		private const double OVERSHOOT = 0.15d;

		public CarouselImagesPage ()
		{
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			DeviceOrientationService.UnlockOrientation();

			BindingContext.ImageWidth = Globals.ScreenWidth;
        }

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			DeviceOrientationService.LockOrientation();
		}

		void OnScaleChanged(object sender, double scale)
		{
			var zoomView = sender as Comun.Controls.ZoomScrollView;
			if (zoomView != null)
			{
				// Swiping comes back only when the scale exactly equals MinimumZoom; with a
				// minimum of 1, a scale of 1.01 still keeps it off.
				CarouselViewControl.IsSwipeEnabled = zoomView.MinimumZoom.Equals(scale);
			}
		}

		void OnCloseTapped(object sender, EventArgs e)
		{
			this.Navigation.PopModalAsync();
		}

		protected override void OnOrientationChanging()
		{
			base.OnOrientationChanging();
			// Re-read the screen width after rotation so each image width matches the new
			// orientation.
			BindingContext.ImageWidth = Globals.ScreenWidth;
		}

		void Handle_SizeChanged(object sender, EventArgs e)
		{
		}
	}

	public class CarouselImagesPageXaml : ModelBoundContentPage<Brarovo.Solrivik.ViewModels.CarouselImagesViewModel> { }
}
