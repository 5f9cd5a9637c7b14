/*
 * Shows the WSCarouselImagesViewModel's images in a carousel with zoomable views. Screen rotation
 * is unlocked only while the page is visible. The view model's ImageWidth is kept equal to the
 * screen width, and a close tap dismisses the modal page.
 */
using System;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSCarouselImagesPage : WSCarouselImagesPageXaml
    {
        public WSCarouselImagesPage ()
        {
            InitializeComponent ();
        }       

        protected override void OnAppearing()
        {
                base.OnAppearing();
                DeviceOrientationService.UnlockOrientation();
                // ImageWidth is set from the screen width each time the page appears, and again
                // whenever the orientation changes.
                BindingContext.ImageWidth = Globals.ScreenWidth;

        }

        protected override void OnDisappearing()
        {
            // Portrait is forced and then locked, undoing the unlock made in OnAppearing.
            DeviceOrientationService.ForcePortrait();
            DeviceOrientationService.LockOrientation();
            base.OnDisappearing();
        }
        #region CachedImage

        private void OnScaleChanged(object sender, double e)
        {
            // Swiping is allowed only while the scale exactly equals MinimumZoom. For example,
            // with a minimum of 1.0 and a scale of 2.0, swiping is off, so a zoomed image can be
            // panned without changing slides.
            if (sender is ZoomScrollView zoomScrollView)
                CarouselViewControl.IsSwipeEnabled = zoomScrollView.MinimumZoom.Equals(e);
        }

        private void OnCloseTapped(object sender, EventArgs e){

            this.Navigation.PopModalAsync();
        }

        const double MIN_SCALE = 1.0;
        const double MAX_SCALE = 8.0;
        const double OVERSHOOT = 0.15;
        #endregion

        protected override void OnOrientationChanging()
        {
            base.OnOrientationChanging();
            // This refreshes the width for the new orientation.
            BindingContext.ImageWidth = Globals.ScreenWidth;
        }

        private void Handle_SizeChanged(object sender, EventArgs e)
        {
            if (sender is CachedImage img)
            {
                var width = img.Width;
                var wr = img.WidthRequest;
                var height = img.Height;
                var hr = img.HeightRequest;
            }
        }
    }
}
