/*
 * Modal full-screen image viewer. Device orientation is unlocked while it is visible and locked
 * again when it disappears. The zoom view's width is set to the screen width on appearing and
 * again on every orientation change. The page closes on a close tap or when zoomed below the
 * original size.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Comun.Pages
{
    public partial class ImagePage : ImagePageXaml
    {
        public ImagePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DeviceOrientationService.UnlockOrientation();
            ZoomScrollView.WidthRequest = Globals.ScreenWidth;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            DeviceOrientationService.LockOrientation();
        }

        void OnScaleChanged(object sender, double e)
        {
            if (sender is ZoomScrollView zoomScrollView)
            {
                // A scale under 1 means the image was pinched smaller than its original size. This
                // closes the page only when the view is bound to an ImageViewModel.
                if (e < 1 && zoomScrollView.BindingContext is ViewModels.ImageViewModel)
                {
                    Navigation.PopModalAsync();
                }
            }            
        }

        void OnCloseTapped(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();            
        }

        protected override void OnOrientationChanging()
        {
            base.OnOrientationChanging();
            // The screen width changes with rotation, so the width request is refreshed here to
            // match the new orientation.
            ZoomScrollView.WidthRequest = Globals.ScreenWidth;
        }
    }
}
