/*
 * Drives the idea detail screen. When the binding context reports loaded data, the page shows
 * either a swipeable carousel of idea cards or a single card, sizes it from the screen height
 * measured at appearance, and fills the position and count indicators. Swiping updates the
 * position indicator, sends analytics and asks the view model for more ideas near the end of the
 * list. Card events switch eight answer fields between original and translated text, and hide
 * overflow hints. OnAppearing subscribes to view model and theme events, and OnDisappearing
 * removes those subscriptions and clears every translation, so the two must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Xamarin.Forms;
using ScrollView = Xamarin.Forms.ScrollView;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCIdeaDetailPage : BCIdeaDetailPageXaml
    {
        /// <summary>
        /// Carousel position at which more ideas were last requested, so the same position does not
        /// trigger a second request; reset to 0 on each data load.
        /// </summary>
        private int lastPositionLoaded;
        /// <summary>
        /// Height given to the carousel or single card; computed in OnAppearing, which also
        /// subscribes DataLoaded, so it is set before DataLoaded runs.
        /// </summary>
        private double carouselHeight;
        /// <summary>
        /// Idea being translated; set by TranslateIdeaTapped and read by TranslateField.
        /// </summary>
        private IdeaItem idea;
        /// <summary>
        /// True while a translation round runs and for half a second after it, so extra taps are
        /// ignored.
        /// </summary>
        private bool isTranslating;
        /// <summary>
        /// Current carousel view; starts as the XAML CardsContainer and is replaced on Android by
        /// ReinstantiateCarousel.
        /// </summary>
        private BCIdeaDetailCarouselView CarouselView;
        
        public BCIdeaDetailPage()
        {
            InitializeComponent();
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                this.PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }

            this.CarouselView = this.CardsContainer;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A height of -1 means the bar has not been laid out yet, so a fixed 280 allowance
            // replaces the measured heights. Example: screen 800, bars 60 and 90 gives 800 - 60 -
            // 90 - 130 = 520, then 545 on Android.
            if (NavigationBar.Height == -1 || AddIdeaGrid.Height == -1)
            {
                carouselHeight = Globals.ScreenHeight - 280;
            }
            else
            {
                carouselHeight = Globals.ScreenHeight - NavigationBar.Height - AddIdeaGrid.Height - 130;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                carouselHeight += 25;
            }

            statusBarStyleManager.SetDarkTheme();
            BCBaseViewModel.UpdateOSAppTheme += this.App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.HideBottomMenu();
            // Subscribed on each appearance and removed in OnDisappearing, so handlers do not pile
            // up across visits.
            this.BindingContext.DataLoaded += DataLoaded;
        }

        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= this.App_UpdateOSAppTheme;
            BindingContext.DataLoaded -= DataLoaded;
            BCRootPage.RootPageInstance.HidePicker();
            // Clearing every translated field makes cards show original text on the next visit and
            // resets the switch in TranslateField, so the next tap fetches again.
            if (BindingContext.IdeaPageItem?.IdeaItems != null)
            {
                foreach (var idea in BindingContext.IdeaPageItem.IdeaItems)
                {
                    idea.TranslatedSolution = null;
                    idea.TranslatedImpact = null;
                    idea.TranslatedInspiration = null;
                    idea.TranslatedNeeds = null;
                    idea.TranslatedBudget = null;
                    idea.TranslatedWho = null;
                    idea.TranslatedTime = null;
                    idea.TranslatedRisks = null;
                }
            }
            base.OnDisappearing();
        }

        private void DataLoaded(object sender, EventArgs e) {
            lastPositionLoaded = 0;
            // More than one idea shows the carousel and exactly one shows a single-item list; with
            // none or a null list neither container's visibility changes and only the indicators
            // refresh.
            if (this.BindingContext.IdeaPageItem?.IdeaItems?.Count > 1 )
            {
                if (Device.RuntimePlatform == Device.Android)
                {
	                // On Android a fresh carousel view is swapped in before the new items are
	                // assigned.
	                ReinstantiateCarousel();
                }
                this.SingleIdea.IsVisible = false;
                this.CardsRefreshContainer.IsVisible = true;
                this.CarouselView.Carousel.ItemsSource = this.BindingContext.IdeaPageItem.IdeaItems;
                CarouselView.Carousel.HeightRequest = carouselHeight;
            }
            else if (this.BindingContext.IdeaPageItem?.IdeaItems?.Count == 1)
            {
                this.CardsRefreshContainer.IsVisible = false;
                this.SingleIdea.IsVisible = true;
                this.SingleIdea.ItemsSource = new List<IdeaItem>
                {
                    this.BindingContext.IdeaPageItem.IdeaItems[0]
                };
                // The single card and its first child frame get 25 more than the carousel height.
                this.SingleIdea.HeightRequest = carouselHeight  + 25;
                ((Frame)this.SingleIdea.Children[0]).HeightRequest =carouselHeight  + 25;
            }
            this.LoadIndicators();
        }
        private void LoadIndicators()
        {
            // The position indicator is set here only for a single idea; with several,
            // UpdateIndicators sets it.
            if (this.BindingContext.IdeaPageItem?.IdeaItems?.Count == 1)
            {
                ((InetLabel)this.Indicators.Children[1]).Text = "1";
            }
            var concepts = (InetLabel)this.Indicators.Children[3];
            // The count comes from the main observation's group tag when there is one, otherwise
            // from the observation summary's, and only with neither from the page's TotalElements.
            if (this.BindingContext.MainObservation != null || this.BindingContext.ObservationSummary != null)
            {
                concepts.Text = this.BindingContext.MainObservation != null ? this.BindingContext.MainObservation?.GroupTag?.IdeasCount?.ToString() : this.BindingContext.ObservationSummary?.GroupTag?.IdeasCount?.ToString();
            }
            else
            {
                concepts.Text = this.BindingContext.IdeaPageItem?.TotalElements.ToString();
            }
            this.Indicators.IsVisible = true;
        }
        private void ReinstantiateCarousel()
        {
			var newCarousel = new BCIdeaDetailCarouselView();
			newCarousel.PositionChanged += this.PositionChanged;
			newCarousel.SelectedCategory = ViewModel.SelectedCategory;
			newCarousel.StackLayoutSizeChanged += this.StackLayoutSizeChanged;
			newCarousel.TranslateIdeaTapped += this.TranslateIdeaTapped;
			newCarousel.SeeMoreClicked += this.SeeMoreClicked;
			newCarousel.ShowPickerCommand = BindingContext.ShowPickerCommand;
			
			// The new view is placed and the indicator reset to "1" before the old view's handlers
			// and references are dropped, so the old view stops calling back into this page.
			var oldCarousel = CarouselView;
			CardsRefreshContainer.Content = newCarousel;
			CarouselView = newCarousel;
			UpdateIndicators(0);

			oldCarousel.PositionChanged -= this.PositionChanged;
			oldCarousel.SelectedCategory = null;
			oldCarousel.StackLayoutSizeChanged -= this.StackLayoutSizeChanged;
			oldCarousel.TranslateIdeaTapped -= this.TranslateIdeaTapped;
			oldCarousel.SeeMoreClicked -= this.SeeMoreClicked;
			oldCarousel.ShowPickerCommand = null;
        }
        private void StackLayoutSizeChanged(object sender, EventArgs e)
        {
            // Depends on the card layout being StackLayout inside ScrollView inside Grid inside
            // Frame; another template breaks these casts. Grid children 1 and 3 show only while
            // the content is taller than the card frame.
            var stackLayout = (StackLayout)sender;
            var grid = (Grid)((ScrollView)stackLayout.Parent).Parent;
            var cardFrame = (Frame)grid.Parent;
            ((ContentView)grid.Children[1]).IsVisible = cardFrame.Height < stackLayout.Height;
            ((InetLabel)grid.Children[3]).IsVisible = cardFrame.Height < stackLayout.Height;
        }

        /// <summary>
        /// Positions are zero-based and the indicator is one-based, so position 0 displays "1".
        /// </summary>
        private void UpdateIndicators(int position)
        {
            ((InetLabel)this.Indicators.Children[1]).Text = (position + 1).ToString();
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        private void PositionChanged(object sender, PositionChangedEventArgs e)
        {
            // Example: with 10 ideas loaded and more available, reaching position 7 requests more
            // once; coming back to 7 does not repeat it, because lastPositionLoaded is already 7.
            if (this.BindingContext.IdeaPageItem.HasMoreItems && this.CarouselView.Carousel.Position == this.BindingContext.IdeaPageItem.IdeaItems.Count - 3 &&
                this.lastPositionLoaded != this.CarouselView.Carousel.Position)
            {
                this.BindingContext.LoadMoreIdeas();
                this.lastPositionLoaded = this.CarouselView.Carousel.Position;
            }

            // Analytics uses the current item of the carousel that raised the event.
            this.BindingContext.SetAnalytics((IdeaItem)((Xamarin.Forms.CarouselView)sender).CurrentItem);
            this.UpdateIndicators(this.CarouselView.Carousel.Position);
        }

        private void SeeMoreClicked(object sender, EventArgs e)
        {
            // Hides the tapped label together with children 1 and 2 of its parent grid.
            var label = (InetLabel)sender;
            label.IsVisible = false;
            var grid = (Grid)label.Parent;
            var summary = (ContentView)grid.Children[1];
            var linearBar = (ContentView)grid.Children[2];
            summary.IsVisible = false;
            linearBar.IsVisible = false;
        }

        private async void TranslateIdeaTapped(object sender, EventArgs e)
        {
            if (isTranslating) return;
            try
            {
                isTranslating = true;
                var s = sender as StackLayout;
                // Stored in a field because TranslateField reads the ContentId from it.
                this.idea = s?.BindingContext as IdeaItem;

                // Each lambda starts at once, so all eight fields are switched concurrently and
                // WhenAll waits for the last.
                var list = new List<Task>
                {
                    new Func<Task>(async () => this.idea.TranslatedSolution = await this.TranslateField(this.idea.TranslatedSolution, "solution"))(),
                    new Func<Task>(async () => this.idea.TranslatedImpact = await this.TranslateField(this.idea.TranslatedImpact, "impact"))(),
                    new Func<Task>(async () => this.idea.TranslatedInspiration = await this.TranslateField(this.idea.TranslatedInspiration, "inspiration"))(),
                    new Func<Task>(async () => this.idea.TranslatedNeeds = await this.TranslateField(this.idea.TranslatedNeeds, "needs"))(),
                    new Func<Task>(async () => this.idea.TranslatedBudget = await this.TranslateField(this.idea.TranslatedBudget, "budget"))(),
                    new Func<Task>(async () => this.idea.TranslatedWho = await this.TranslateField(this.idea.TranslatedWho, "who"))(),
                    new Func<Task>(async () => this.idea.TranslatedTime = await this.TranslateField(this.idea.TranslatedTime, "time"))(),
                    new Func<Task>(async () => this.idea.TranslatedRisks = await this.TranslateField(this.idea.TranslatedRisks, "risks"))()
                };

                await Task.WhenAll(list);
            }
            catch (Exception)
            {
                // A failed translation leaves the card showing the text it already had.
            }
            finally
            {
                // Runs after success or failure, keeping the guard up for half a second more.
                await Task.Delay(500);
                isTranslating = false;
            }
        }

        /// <summary>
        /// Switches one field: a field that already holds a translation gets null back, restoring
        /// the original; a null field gets the translation fetched for its path and the idea's
        /// ContentId. Example: TranslatedRisks null is fetched for "risks", and a second tap sets
        /// it back to null.
        /// </summary>
        private async Task<string> TranslateField(string translatedAnswer, string path)
        {
            return translatedAnswer != null ? null : await this.BindingContext.GetTranslation(this.idea.ContentId, path);
        }
    }
}
