/*
 * Page for reporting a feed item that sets up its navigation bar each time it appears, clears the
 * typed report comment when it goes away, and adjusts the navigation bar on Android as the
 * keyboard shows or hides.
 */
using System;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ISFeedReportPage : ISFeedReportXaml
	{
        public ISFeedReportPage()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reapplied on every appearance, so the bar shows only the Back action.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStories.ContentViews.InStoriesNavigationBar.NavigationAction.None, InStories.ContentViews.InStoriesNavigationBar.NavigationAction.None, InStories.ContentViews.InStoriesNavigationBar.NavigationAction.None).Configure(this.NavigationBar);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing on exit means the next visit starts with an empty comment.
            BindingContext.ReportComment = String.Empty;
        }

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            if (keyboardStatus == KeyboardStatus.Opened ||
                keyboardStatus == KeyboardStatus.Opening) {
                if (Device.RuntimePlatform == "Android") {
                    // On Android the bar is lifted by 30 units while the keyboard is opening or
                    // open.
                    NavigationBar.Margin = new Thickness(0, -30, 0, 0);
                }
            }

            // Closing matches on any platform, but only Android acts, so elsewhere this does
            // nothing.
            if (keyboardStatus == KeyboardStatus.Closing ||
                (Device.RuntimePlatform == "Android" &&
                 keyboardStatus == KeyboardStatus.Closed)) {
                if (Device.RuntimePlatform == "Android") {
                    // Restores the bar: the flag is cleared and the negative margin undone.
                    NavigationBar.WindowLimitsDroid = false;
                    NavigationBar.Margin = new Thickness(0);
                }
            }
        }
	}
}
