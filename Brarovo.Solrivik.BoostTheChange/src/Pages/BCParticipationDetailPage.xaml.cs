/*
 * Code-behind for a page that shows one participation and its evidences, either as a carousel or,
 * when there is one evidence, as a single card. Each time the page appears it subscribes to the
 * view model's DataLoaded event and a static theme event, and it unsubscribes from both when it
 * disappears. DataLoaded picks between the evidence cards and an empty view. Moving through the
 * carousel records analytics and fetches more evidences near the end. Three tap handlers switch
 * project, participation and evidence text between original and translated, and a busy flag for
 * each stops overlapping requests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Model.Participation;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Xamarin.Essentials;
using Xamarin.Forms;
using ScrollView = Xamarin.Forms.ScrollView;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCParticipationDetailPage : BCParticipationDetailPageXaml
    {
        private readonly ITextMeter textMeter = DependencyService.Get<ITextMeter>();
        private readonly IBCParticipationService participationService = DependencyService.Get<IBCParticipationService>();
        private readonly IBCTranslateService bcTranslateService = DependencyService.Get<IBCTranslateService>();
        private Action refreshParentAction;
        /// <summary>
        /// Each flag is set while its translate handler runs and is cleared only 500 ms after it
        /// finishes, so repeated taps in that window are ignored.
        /// </summary>
        private bool isTranslatingTitleProject = false;
        private bool isTranslatingParticipation = false;
        private bool isTranslatingEvidence = false;
        /// <summary>
        /// Both heights come from measuring the text returned by GenerateRepeatedCharacter(500) in
        /// the description font, plus 22 for padding.
        /// </summary>
        private double singleDescriptionHeight;
        private double carouselDescriptionHeight;
        /// <summary>
        /// Refers to the same control as CardsContainer and is read in PositionChanged for the
        /// current carousel position.
        /// </summary>
        private BCParticipationDetailCarouselView CarouselView;
        /// <summary>
        /// Holds the last position that triggered a load-more, so returning to that same index does
        /// not request the same page again.
        /// </summary>
        private int lastPositionLoaded;
        public BCParticipationDetailPage(Action refreshParent = null)
        {
            InitializeComponent();
            // The pull-to-refresh spinner is white on iOS and black on every other platform; each
            // resource key must exist and hold a Color, or the cast throws.
            if (Device.RuntimePlatform == "iOS")
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            } 
            else
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }
            CarouselView = CardsContainer;
            // A single evidence shows the carousel's card on its own.
            SingleParticipation.ItemTemplate = new DataTemplate(() => new Grid { Children = { (View)CardsContainer.Carousel.ItemTemplate.CreateContent() } });
            refreshParentAction = refreshParent;
            // The width is the screen width minus 66 for the single card and minus 71 for the
            // carousel card, so on a 375-wide screen the text is measured at 309 and 304.
            singleDescriptionHeight = textMeter.MeasureTextSize(textMeter.GenerateRepeatedCharacter(500), Globals.ScreenWidth - 66, (int)Application.Current.Resources["13HelveticaSize"], Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>) + 22;
            carouselDescriptionHeight = textMeter.MeasureTextSize(textMeter.GenerateRepeatedCharacter(500), Globals.ScreenWidth - 71, (int)Application.Current.Resources["13HelveticaSize"], Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>) + 22;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The status bar is set to dark on each appearance, and App_UpdateOSAppTheme sets it
            // to dark again after an OS theme change.
            statusBarStyleManager.SetDarkTheme();
            // UpdateOSAppTheme is static, so this subscription must be paired with the removal in
            // OnDisappearing or the page stays referenced after it closes.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.HideBottomMenu();
            // Subscribing here and unsubscribing on disappear keeps a single DataLoaded handler
            // attached across repeated visits.
            BindingContext.DataLoaded += DataLoaded;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BindingContext.DataLoaded -= DataLoaded;

            // The translate handlers treat non-null translated text as the translated state, so
            // clearing it here makes the page open with original text and the first tap translate
            // instead of revert.
            if (BindingContext.ProjectItem?.TranslatedTitle != null)
            {
                BindingContext.ProjectItem.TranslatedTitle = null;
            }
            if (BindingContext.ParticipationItem?.TranslatedTitle != null || BindingContext.ParticipationItem?.TranslatedDescription != null)
            {
                BindingContext.ParticipationItem.TranslatedTitle = null;
                BindingContext.ParticipationItem.TranslatedDescription = null;
            }
            if (BindingContext.ParticipationItem?.Evidences != null)
            {
                foreach (var item in BindingContext.ParticipationItem.Evidences)
                {
                    if (item.TranslatedDescription != null)
                    {
                        item.TranslatedDescription = null;
                    }
                }
            }
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        /// <summary>
        /// Evidences present means the carousel starts at index 0, so analytics are recorded for
        /// the first evidence; otherwise an empty view is shown, and it only gets pull-to-refresh
        /// when the view model supplies a RefreshCommand.
        /// </summary>
        private async void DataLoaded(object sender, EventArgs e)
        {
            RefreshComponents();
            if (BindingContext.ParticipationItem?.Evidences?.Count > 0)
            {
                BindingContext.SetAnalytics(BindingContext.ParticipationItem.Evidences[0]);
            }
            else if (BindingContext.RefreshCommand == null)
            {
                // Without a refresh command the single card is hidden and a static empty view
                // replaces the cards container content.
                SingleParticipation.IsVisible = false;
                CardsRefreshContainer.Content = new EmptyView(BindingContext.NoEvidenceImage, BindingContext.NoEvidenceLabel);
                CardsRefreshContainer.IsVisible = true;
            }
            else
            {
                PullToRefreshLayout.Content = new EmptyView(BindingContext.NoEvidenceImage, BindingContext.NoEvidenceLabel, refreshCommand: BindingContext.RefreshCommand);
                PullToRefreshLayout.IsEnabled = true;
            }
        }

        /// <summary>
        /// Records analytics for every card shown and asks for more evidences when the carousel
        /// reaches the third item from the end; with 10 loaded that is index 7, and after the list
        /// grows the trigger moves to the new count minus 3.
        /// </summary>
        private void PositionChanged(object sender, PositionChangedEventArgs e)
        {
            BindingContext.SetAnalytics((BCEvidenceItem)((Xamarin.Forms.CarouselView)sender).CurrentItem);
            if (BindingContext?.ParticipationItem?.Evidences?.Count > 0)
            {
                if (BindingContext.ParticipationItem.HasMoreItems && CarouselView.Carousel.Position == BindingContext.ParticipationItem.Evidences.Count - 3 && lastPositionLoaded != CarouselView.Carousel.Position)
                {
                    BindingContext.LoadMoreEvidences();
                    lastPositionLoaded = CarouselView.Carousel.Position;
                }
            }
        }

        private void SeeMoreDescriptionClicked(object sender, EventArgs e)
        {
            // Depends on the card Grid's child order: 0 is the ScrollView, 1 and 2 are
            // ContentViews and 3 is this label, so changing the template order breaks these casts.
            InetLabel label = (InetLabel)sender;
            label.IsVisible = false;
            Grid participation = (Grid)label.Parent;
            ((ScrollView)participation.Children[0]).Padding = new Thickness(0, 0, 0, 16);
            ((ContentView)participation.Children[1]).IsVisible = false;
            ((ContentView)participation.Children[2]).IsVisible = false;
        }

        private void StackLayoutSizeChanged(object sender, EventArgs e)
        {
            // The sender sits in a ScrollView inside the card Grid, whose parent is a Frame; the
            // casts fail if that nesting changes.
            StackLayout sl = (StackLayout)sender;
            Grid participation = (Grid)((ScrollView)sl.Parent).Parent;
            Frame frameContainerHolder = (Frame)participation.Parent;
            ((ContentView)participation.Children[1]).IsVisible = frameContainerHolder.Height < sl.Height;
            ((InetLabel)participation.Children[3]).IsVisible = frameContainerHolder.Height < sl.Height;
        }

        private void ParticipateButtonClicked(object sender, EventArgs e)
        {
            // With CanParticipate the page sets StateCanChange and opens the create page in new
            // mode (false); otherwise it opens the user's existing evidence in edit mode (true),
            // and does nothing if the user has none.
            if (BindingContext.ParticipationItem.CanParticipate)
            {
                BindingContext.StateCanChange = true;
                // Registers the refresh command with the first page of the subprocess before
                // navigating.
                BCRootPage.RootPageInstance.RegisterSubprocessFirstPage(BindingContext.RefreshCommand, false);
                Navigation.PushAsync(new BCCreateEvidencePage
                {
                    BindingContext = new BCCreateEvidenceViewModel(BindingContext.ParticipationItem, BindingContext.ProjectItem, false)
                });
            }
            else
            {
                if (BindingContext.CurrentUserUniqueEvidence != null)
                {
                    BCRootPage.RootPageInstance.RegisterSubprocessFirstPage(BindingContext.RefreshCommand, false);
                    Navigation.PushAsync(new BCCreateEvidencePage
                    {
                        BindingContext = new BCCreateEvidenceViewModel(BindingContext.ParticipationItem, BindingContext.ProjectItem, true, evidence: BindingContext.CurrentUserUniqueEvidence)
                    });
                }
            }
        }

        private async void TranslateTitleProjectTapped(object sender, EventArgs e)
        {
            if (isTranslatingTitleProject) {
                return;
            }

            try {
                isTranslatingTitleProject = true;

                // A second tap on an already translated title clears it to show the original; the
                // finally block still holds the flag for 500 ms.
                if (BindingContext.ProjectItem.TranslatedTitle != null)
                {
                    BindingContext.ProjectItem.TranslatedTitle = null;
                    return;
                }

                // The view model supplies the title translation; a null result leaves the title
                // unchanged, and a non-null result is shown in upper case.
                var translatedText = await BindingContext.GetTranslation("title");
                if (translatedText != null)
                {
                    BindingContext.ProjectItem.TranslatedTitle = translatedText.ToUpper();
                }

            } catch (Exception) {
                // A failed request leaves the text it could not load as it was.
            } finally {
                await Task.Delay(500);
                isTranslatingTitleProject = false;
            }
        }

        private async void TranslateTitleAndDescriptionParticipationTapped(object sender, EventArgs e)
        {
            if (isTranslatingParticipation) {
                return;
            }

            try {
                isTranslatingParticipation = true;

                // If either field is translated, both are cleared together, so title and
                // description always switch back to the original at the same time.
                if (BindingContext.ParticipationItem?.TranslatedTitle != null || BindingContext.ParticipationItem?.TranslatedDescription != null)
                {
                    BindingContext.ParticipationItem.TranslatedTitle = null;
                    BindingContext.ParticipationItem.TranslatedDescription = null;
                    return;
                }

                // Requests the title and description of this participation in one call under the
                // "PARTICIPATION" content type.
                BCTranslationResponse translatedResponse = await bcTranslateService.PostTranslation(BindingContext.ParticipationItem.ContentId, "PARTICIPATION", new string[] { "title", "description" });
                if (translatedResponse != null)
                {
                    // Each field is matched by name, and a field missing from the response is
                    // stored as null.
                    BindingContext.ParticipationItem.TranslatedTitle = translatedResponse.TranslatedFields.FirstOrDefault(tf => tf.Field == "title")?.TranslatedValue.Value;
                    BindingContext.ParticipationItem.TranslatedDescription = translatedResponse.TranslatedFields.FirstOrDefault(tf => tf.Field == "description")?.TranslatedValue.Value;
                }

            } catch (Exception) {
                // A failed request leaves the text it could not load as it was.
            } finally {
                await Task.Delay(500);
                isTranslatingParticipation = false;
            }
        }

        private async void TranslateEvidenceTapped(object sender, EventArgs e)
        {
            if (isTranslatingEvidence) {
                return;
            }

            try {
                isTranslatingEvidence = true;

                // The evidence comes from the tapped Grid's binding context, so each card
                // translates only its own description.
                var item = sender as Grid;
                var evidenceItem = item?.BindingContext as BCEvidenceItem;
                if (evidenceItem?.TranslatedDescription != null)
                {
                    evidenceItem.TranslatedDescription = null;
                    return;
                }

                // Only the description is requested for "EVIDENCE" content; the single busy flag
                // is shared by all cards, so a request on one card blocks taps on the others until
                // it finishes plus 500 ms.
                var translatedResponse = await bcTranslateService.PostTranslation(evidenceItem.ContentId, "EVIDENCE", new string[] { "description" });
                if (translatedResponse != null)
                {
                    evidenceItem.TranslatedDescription = translatedResponse.TranslatedFields.FirstOrDefault(tf => tf.Field == "description")?.TranslatedValue.Value;
                }

            } catch (Exception) {
                // A failed request leaves the text it could not load as it was.
            } finally {
                await Task.Delay(500);
                isTranslatingEvidence = false;
            }
        }
    }
}
