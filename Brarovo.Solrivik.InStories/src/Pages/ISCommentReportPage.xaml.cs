/*
 * Page for reporting a comment: each time it appears it sets the navigation bar to a single back
 * action, leaving it clears the entered report text, and on Android it shifts the navigation bar
 * as the keyboard opens and closes.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISCommentReportPage : ISCommentReportXaml
    {
        //##################################################
        //# CONSTRUCTORS
        //##################################################

        public ISCommentReportPage()
        {
            InitializeComponent();
        }

        //##################################################
        //# HANDLERS
        //##################################################
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the first slot gets Back and the other three get None; this runs on every
            // appearance, not just once.
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStoriesNavigationBar.NavigationAction.None, InStoriesNavigationBar.NavigationAction.None, InStoriesNavigationBar.NavigationAction.None).Configure(NavigationBar);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clears the entered report text from the binding context when the page is left.
            BindingContext.ReportComment = string.Empty;
        }

        //##################################################
        //# OVERRIDE
        //##################################################

        protected override void OnKeyboardStatusChanged(KeyboardStatus keyboardStatus)
        {
            base.OnKeyboardStatusChanged(keyboardStatus);

            // On Android the margin moves between two values: Opening and Closing set it to 0,
            // then Opened and Closed set it to -30. Other platforms change nothing here.
            if (keyboardStatus == KeyboardStatus.Closed || keyboardStatus == KeyboardStatus.Opened)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.Margin = new Thickness(0, -30, 0, 0);
                }
            }
            // The Closing case enters on any platform, but the inner check limits the change to
            // Android.
            if (keyboardStatus == KeyboardStatus.Closing || (Device.RuntimePlatform == Device.Android && keyboardStatus == KeyboardStatus.Opening))
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    NavigationBar.WindowLimitsDroid = false;
                    NavigationBar.Margin = new Thickness(0);
                }
            }
        }
    }
}
