/*
 * Topic selection for Join Life. It marks the current site and has the view model subscribe to its
 * messages while the page is shown, then unsubscribe when the page is hidden.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinLifeTopicSelectionPage : JoinLifeTopicSelectionPageXaml
    {
        public JoinLifeTopicSelectionPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Topic taps reach the view model only while this page is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.JoinLifeValue;
            BindingContext?.SubscribeMessages();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Undoes the SubscribeMessages call made in OnAppearing.
            BindingContext?.UnsubscribeMessages();
        }
    }
}
