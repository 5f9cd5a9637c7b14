/*
 * Code-behind for an observation detail page. It picks the pull-to-refresh colour per platform,
 * sizes the observation frame from measured text each time the page appears, and listens for a
 * static theme event only while visible. Two layout handlers find sibling views by their positions
 * in the parent Grid to show or hide a "see more" label and shadow overlays. A tap handler
 * switches the description between original and translated text, with a flag that blocks repeat
 * taps.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BCSingleObservationDetailPage : BCSingleObservationDetailPageXaml
    {
        /// <summary>
        /// Set while a translation toggle runs, and cleared only in the finally block after a
        /// half-second delay.
        /// </summary>
        bool isTranslating;
        Brarovo.Solrivik.Comun.Services.ITextMeter textMeter = DependencyService.Get<Brarovo.Solrivik.Comun.Services.ITextMeter>();
		public BCSingleObservationDetailPage ()
		{
			InitializeComponent ();
            if (Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                PullToRefreshLayout.RefreshColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else 
            {
                PullToRefreshLayout.RefreshColor = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["ColorBlackBoostTheChange"];
            }
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            statusBarStyleManager.SetDarkTheme();
            // The event is static, so this handler is removed in OnDisappearing; otherwise each
            // appearance would add one more handler and keep the page referenced.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.HideBottomMenu();
            
            // Measures 500 repeated characters wrapped at the screen width minus 66, then adds 22.
            // For example, a measured height of 200 gives 222, and a frame height of 540.
            var totalTextHeight = textMeter.MeasureTextSize(textMeter.GenerateRepeatedCharacter(500), (Globals.ScreenWidth - 66), (int)Xamarin.Forms.Application.Current.Resources["13HelveticaSize"], Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>) + 22;
            FrameObservation.HeightRequest = totalTextHeight + 318;
        }

        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            base.OnDisappearing();
        }

        void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
			statusBarStyleManager.SetDarkTheme();
        }

		void SeeMoreDescriptionClicked (object sender, System.EventArgs e)
		{
			// The sender is the "see more" label. Grid children 1 and 2 must be ContentViews, or
			// the casts throw; hiding them along with the label reveals the full text.
			var descriptionLabel = (Brarovo.Solrivik.Comun.Controls.InetLabel)sender;
			descriptionLabel.IsVisible = false;
			var grid = (Grid)descriptionLabel.Parent;
			var shadow = (ContentView)grid.Children[1];
            var shadow2 = (ContentView)grid.Children[2];
            shadow.IsVisible = false;
            shadow2.IsVisible = false;
		}

        void StackLayoutSizeChanged(object sender, System.EventArgs e)
        {
            //También resolvemos el paralaje known problem https://forums.xamarin.com/discussion/130008/scrollview-vertical-within-frame-is-being-a-larger-height
            var stackLayout = (StackLayout)sender;
            // Walks up StackLayout, ScrollView, Grid, Frame, so this depends on that exact XAML
            // nesting.
            var scrollwiew = (ScrollView)stackLayout.Parent;
            var grid = (Grid)scrollwiew.Parent;
            var frame = (Frame)grid.Parent;
            var shadow = (ContentView)grid.Children[1];
            var descriptionLabel = (Brarovo.Solrivik.Comun.Controls.InetLabel)grid.Children[3];
            // The shadow and "see more" label show only while the content is taller than its
            // frame.
            shadow.IsVisible = frame.Height < stackLayout.Height;
            descriptionLabel.IsVisible = frame.Height < stackLayout.Height;
        }
        
        async void TranslateObservationDescriptionTapped(object sender, System.EventArgs e)
        {
            if(isTranslating)
                return;
            
            try
            {
                isTranslating = true;
                // A non-null translation means it is being shown, so clearing it reverts to the
                // original text.
                if (BindingContext.Observation.TranslatedDescription != null)
                {
                    BindingContext.Observation.TranslatedDescription = null;
                }
                else
                {
                    var translation = await BindingContext.GetTranslation(BindingContext.Observation.ContentId, "description");
                    // A null result leaves the original description in place.
                    if (translation != null)
                        BindingContext.Observation.TranslatedDescription = translation;
                }
            }
            catch (System.Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                // Keeps the flag set for half a second so rapid taps are ignored.
                await System.Threading.Tasks.Task.Delay(500);
                isTranslating = false;
            }
        }
    }
}
