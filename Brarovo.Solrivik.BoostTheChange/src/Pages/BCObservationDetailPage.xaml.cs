/*
 * Drives a detail screen for one observation or a group of observations, showing one card when a
 * single item exists and a paged carousel when several do. The bound view model raises DataLoaded,
 * MoreInformationLoaded and RefreshList, and the page subscribes to them in OnAppearing and
 * unsubscribes in OnDisappearing. DataLoaded picks the card layout and refreshes the counters, and
 * MoreInformationLoaded fills the when/where/who, country and brand lists and redraws the world
 * map. The position indicator is shared by LoadIndicators and UpdateIndicators, and the official
 * response text is expanded or truncated differently on Android than on other platforms.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.BoostTheChange.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCObservationDetailPage : BCObservationDetailPageXaml
    {
        /// <summary>
        /// Carousel position that last triggered LoadMoreObservations, so the same position does
        /// not request another page twice. DataLoaded resets it to 0.
        /// </summary>
        int lastPositionLoaded = 0;

        /// <summary>
        /// Optional callback into the calling page. It runs on edits, on RefreshList, when no items
        /// remain, and on count changes when opened from the home popular list.
        /// </summary>
        Action refreshParentAction;
        readonly bool fromCreateObservation;
        /// <summary>
        /// Counts start at 0 and keep their previous values when LoadCounts finds no GroupTag count
        /// to read.
        /// </summary>
        int observationsCount;
        int ideasCount;

        bool loadedOfficialResponse;
        bool changedTranslateOfficialResponse = false;

        bool expanded = false;
        bool lastStateExpanded;

        double singleDescriptionHeight;
        double carouselDescriptionHeight;

        bool isTranslatingObservationSummaryTitle;
        bool isTranslatingObservationDescription;
        bool isTranslatingOfficialResponse;

        private readonly bool fromHomePopularObservation;
        /// <summary>
        /// Starts as the XAML CardsContainer but can be swapped for a fresh instance by
        /// ReinstantiateCarousel, so code should go through this field rather than CardsContainer.
        /// </summary>
        private BCObservationDetailCarouselView CarouselView;

        readonly ITextMeter textMeter = DependencyService.Get<ITextMeter>();
        public BCObservationDetailPage(bool fromCreateObservation, Action refreshParent = null, bool fromHomePopularObservation = false)
        {
            InitializeComponent();

            refreshParentAction = refreshParent;
            this.fromCreateObservation = fromCreateObservation;
            this.fromHomePopularObservation = fromHomePopularObservation;

            // A page opened right after creating an observation shows the join-observation
            // wording, and any other page shows the plain join wording.
            JoinButton.Text = this.fromCreateObservation
                                  ? Comun.Localization.TextResources.bc_observation_detail_join_observation.ToUpper()
                                  : Comun.Localization.TextResources.bc_observation_detail_join.ToUpper();

            if (Device.RuntimePlatform == Device.iOS)
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            else
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];

            CarouselView = CardsContainer;
            // The single card and the detail chips are built by the templates in the page's other
            // parts.
            SingleObservation.ItemTemplate = new DataTemplate(CreateObservationDetailView);
            WhenTemplate.ItemTemplate = CreateObservationDetailTemplate();
            WhereTemplate.ItemTemplate = CreateObservationDetailTemplate();
            WhoTemplate.ItemTemplate = CreateObservationDetailTemplate();
            CountriesTemplate.ItemTemplate = CreateObservationDetailTemplate();
            BrandsTemplate.ItemTemplate = CreateObservationDetailTemplate();
            // Card heights are fixed up front by measuring a 500-character sample string at the
            // screen width less a fixed margin, then adding a fixed offset. The carousel uses a
            // slightly narrower width than the single card, so its height is measured separately.
            singleDescriptionHeight = textMeter.MeasureTextSize(textMeter.GenerateRepeatedCharacter(500),
                                                                Globals.ScreenWidth - 66,
                                                                (int)Application.Current.Resources["13HelveticaSize"],
                                                                Application.Current.Resources["NeueHelveticaforZaraLt"] as
                                                                    OnPlatform<string>) + 22;
            carouselDescriptionHeight = textMeter.MeasureTextSize(textMeter.GenerateRepeatedCharacter(500),
                                                                  Globals.ScreenWidth - 71,
                                                                  (int)Application.Current.Resources["13HelveticaSize"],
                                                                  Application.Current.Resources["NeueHelveticaforZaraLt"] as
                                                                      OnPlatform<string>) + 22;
        }

        protected override void
            OnAppearing()
        {
            base.OnAppearing();

            statusBarStyleManager.SetDarkTheme();

            // This static event is unsubscribed in OnDisappearing. Every subscription here needs a
            // matching removal there, or handlers pile up each time the page reappears.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;

            BCRootPage.RootPageInstance.HideBottomMenu();

            BindingContext.RefreshList += RefreshList;

            LoadCounts();

            // An edit made on a page pushed above this one is reported to the parent as soon as
            // this page shows again.
            if (BindingContext.EditedMainObservation && refreshParentAction != null)
            {
                refreshParentAction();
            }

            if (BindingContext.IsGroup)
            {
                NavigationBar.Title   = TextResources.bc_observation_detail_observations_group;
                DetailsLabel.Text = TextResources.bc_observation_detail_observations_detail.ToUpper();
            }
            else
            {
                NavigationBar.Title   = TextResources.bc_observation_detail_observation;
                DetailsLabel.Text = TextResources.bc_observation_detail_observation_detail.ToUpper();
            }

            // DataLoaded and MoreInformationLoaded are attached on every appearance and detached
            // on every disappearance, which keeps exactly one handler attached while the page is
            // visible.
            BindingContext.DataLoaded         += DataLoaded;
            BindingContext.MoreInformationLoaded += MoreInformationLoaded;
            // The credential check and any pending alert are queued onto the main thread, so they
            // run after OnAppearing returns rather than inside it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoginManager.CheckUserCredentials();
                if (BindingContext.AlertMessage != null)
                {
                    await BindingContext.ShowMessage();
                }
            });
        }

        protected override void OnDisappearing()
        {
            // Clearing the translated title, descriptions and response means that returning to the
            // page shows the original text until the user translates again.
            if (BindingContext.ObservationSummary != null)
            {
                BindingContext.ObservationSummary.TranslatedTitle = null;
            }

            if (BindingContext.ObservationPageItem?.ObservationItems != null)
            {
                foreach (ObservationItem observationItem in BindingContext.ObservationPageItem?.ObservationItems)
                {
                    observationItem.TranslatedDescription                      = null;
                }
            }

            BindingContext.TranslatedOfficialResponse = null;

            BindingContext.RefreshList            -= RefreshList;
            BCBaseViewModel.UpdateOSAppTheme      -= App_UpdateOSAppTheme;
            BindingContext.MoreInformationLoaded  -= MoreInformationLoaded;
            BindingContext.DataLoaded             -= DataLoaded;

            base.OnDisappearing();
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        private void RefreshList(object sender, EventArgs e)
        {
            if (refreshParentAction != null)
            {
                refreshParentAction();
            }
        }

        private void DataLoaded(object sender, EventArgs e)
        {
            lastPositionLoaded = 0;
            // A count above 1 uses the carousel, exactly 1 uses the single card, and anything
            // else, including an empty list or a null page item, pops the page and refreshes the
            // parent.
            if (BindingContext.ObservationPageItem?.ObservationItems?.Count > 1)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android the carousel is rebuilt from scratch before it receives the new
                    // items. Other platforms reuse the existing instance.
                    ReinstantiateCarousel();
                }

                CardsRefreshContainer.IsVisible = true;
                SingleObservation.IsVisible = false;

                CarouselView.Carousel.ItemsSource = BindingContext.ObservationPageItem.ObservationItems;
                // The carousel height is the measured description height plus a platform-specific
                // fixed amount.
                CarouselView.Carousel.HeightRequest = Device.RuntimePlatform == Device.Android ? carouselDescriptionHeight + 337 : carouselDescriptionHeight + 323;
            }
            else if (BindingContext.ObservationPageItem?.ObservationItems?.Count == 1)
            {
                CardsRefreshContainer.IsVisible = false;
                SingleObservation.IsVisible  = true;

                // This relies on the single-card template producing a Grid whose first child is a
                // Frame. The Frame gets the measured height plus a platform-specific amount.
                SingleObservation.ItemsSource = new List<ObservationItem> { (ObservationItem)BindingContext.ObservationPageItem.ObservationItems[0] };
                ((Frame)((SingleObservation.Children[0] as Grid).Children)[0]).HeightRequest = Device.RuntimePlatform == Device.Android ? singleDescriptionHeight + 312 : singleDescriptionHeight + 318;
            }
            else
            {
                Navigation.PopAsync(false);
                if (refreshParentAction != null)
                {
                    refreshParentAction();
                }
            }

            // Counts and indicators are refreshed after every load, whichever layout was chosen.
            LoadCounts();
            LoadIndicators();
        }

        private void MoreInformationLoaded(object sender, EventArgs e)
        {
            CountriesTemplate.ItemsSource = BindingContext.Countries;
            BrandsTemplate.ItemsSource    = BindingContext.Brands;
            WhenTemplate.ItemsSource      = BindingContext.GlobalWhenCategoryItems;
            WhereTemplate.ItemsSource     = BindingContext.GlobalWhereCategoryItems;
            WhoTemplate.ItemsSource       = BindingContext.GlobalWhoCategoryItems;

            // Each when/where/who section is shown only when its list has entries, and the
            // container holding them shows if any one of the three does.
            WhenGrid.IsVisible  = BindingContext.GlobalWhenCategoryItems.IsNotNullOrEmpty();
            WhereGrid.IsVisible = BindingContext.GlobalWhereCategoryItems.IsNotNullOrEmpty();
            WhoGrid.IsVisible   = BindingContext.GlobalWhoCategoryItems.IsNotNullOrEmpty();

            LoadMap();

            if (BindingContext.GlobalWhenCategoryItems.IsNotNullOrEmpty() ||
                BindingContext.GlobalWhereCategoryItems.IsNotNullOrEmpty() ||
                BindingContext.GlobalWhoCategoryItems.IsNotNullOrEmpty())
            {
                FirstObservationsDetail.IsVisible = true;
            }

            if (BindingContext.Countries.IsNotNullOrEmpty())
            {
                CountriesLabel.IsVisible = true;
                CountriesList.IsVisible  = true;
            }
            else
            {
                // With no countries section above it, the brands label gets its own top margin.
                BrandsLabel.Margin = new Thickness(10, 16, 10, 0);
            }

            if (BindingContext.Brands.IsNotNullOrEmpty())
            {
                BrandsGrid.IsVisible = true;
            }
        }

        private void LoadCounts()
        {
            // The old values are kept so that later steps can react only to a change. For example,
            // a first load reading an observations count of "5" moves 0 to 5, which refreshes the
            // indicators and, from the home popular list, also refreshes the parent.
            var oldObservationsCount = observationsCount;
            var oldIdeasCount        = ideasCount;
            if (BindingContext.MainObservation?.GroupTag?.ObservationsCount != null ||
                BindingContext.ObservationSummary?.GroupTag?.ObservationsCount != null)
            {
                // GroupTag counts arrive as strings and go through int.Parse, so a non-numeric or
                // out-of-range value throws here. MainObservation takes precedence; the summary is
                // read only when MainObservation has no count, and that path assumes the summary's
                // GroupTag is present.
                observationsCount = BindingContext.MainObservation?.GroupTag?.ObservationsCount != null
                                        ? int.Parse(BindingContext.MainObservation.GroupTag.ObservationsCount)
                                        : int.Parse(BindingContext.ObservationSummary.GroupTag.ObservationsCount);
            }

            if (BindingContext.MainObservation?.GroupTag?.IdeasCount != null ||
                BindingContext.ObservationSummary?.GroupTag?.IdeasCount != null)
            {
                ideasCount = BindingContext.MainObservation?.GroupTag?.IdeasCount != null
                                 ? int.Parse(BindingContext.MainObservation.GroupTag.IdeasCount)
                                 : int.Parse(BindingContext.ObservationSummary.GroupTag.IdeasCount);
            }

            ObservationsCount.Text = observationsCount.ToString();
            IdeasCount.Text        = ideasCount.ToString();

            if (oldObservationsCount != observationsCount)
            {
                LoadIndicators();
            }

            // The idea button is drawn white when there is at least one idea and gray when there
            // are none.
            if (ideasCount > 0)
            {
                IdeaIcon.Source                  = "ic_idea_border_bc_white";
                SeeIdeasFrame.BorderColor        = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
                SeeIdeasLabel.TextColor          = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                IdeaIcon.Source                  = "ic_idea_border_gray";
                SeeIdeasFrame.BorderColor        = (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
                SeeIdeasLabel.TextColor          = (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
            }

            // The parent is told about count changes only when this page was opened from the home
            // popular observation. Other callers rely on the other refresh paths.
            if (oldObservationsCount != observationsCount || oldIdeasCount != ideasCount)
            {
                if (fromHomePopularObservation && refreshParentAction != null)
                {
                    refreshParentAction();
                }
            }
        }

        private void LoadIndicators()
        {
            // Indicator child 1 shows the current position and child 3 shows the total. For a
            // single card the position is fixed at "1", while for the carousel UpdateIndicators
            // sets it as the user swipes.
            if (BindingContext.ObservationPageItem?.ObservationItems?.Count == 1)
            {
                ((Label)Indicators.Children[1]).Text = "1";
            }

            ((Label)Indicators.Children[3]).Text = observationsCount.ToString();

            Indicators.IsVisible = true;
        }

        /// <summary>
        /// Positions are 0-based, so position 0 displays "1".
        /// </summary>
        void UpdateIndicators(int position)
        {
            ((Label)Indicators.Children[1]).Text = (position + 1).ToString();
        }

        private void PositionChanged(object sender, PositionChangedEventArgs e)
        {
            // More items are requested when the user reaches the third card from the end and the
            // service reports more. For example, with 10 items loaded, reaching position 7
            // triggers one call, and lastPositionLoaded stops a second call at 7.
            if (BindingContext.ObservationPageItem.HasMoreItems && CarouselView.Carousel.Position == BindingContext.ObservationPageItem.ObservationItems.Count - 3 &&
                lastPositionLoaded != CarouselView.Carousel.Position)
            {
                BindingContext.LoadMoreObservations();
                lastPositionLoaded = CarouselView.Carousel.Position;
            }

            // Analytics are recorded for the card now in view, read from the carousel that raised
            // the event.
            BindingContext.SetAnalytics((ObservationBaseItem)((Xamarin.Forms.CarouselView)sender).CurrentItem);

            UpdateIndicators(CarouselView.Carousel.Position);
        }

        private void LoadMap()
        {
            var replacementDictionary = new Dictionary<string, string>();

            // Country entries may repeat an ISO code, so the codes are collected without
            // duplicates first. A duplicate key would make Dictionary.Add throw.
            if (BindingContext.Countries.IsNotNullOrEmpty())
            {
                var countiresAlreadyAdded = new List<string>();

                foreach (var termsCountries in BindingContext.Countries)
                {
                    if (!countiresAlreadyAdded.Contains(termsCountries.CodeISO))
                    {
                        countiresAlreadyAdded.Add(termsCountries.CodeISO);
                    }
                }
                
                // Countries are highlighted only when the selected category has a color. Otherwise
                // the map is drawn with no replacements.
                if (BindingContext.SelectedCategory?.Color != null)
                {
                foreach (var codeIso in countiresAlreadyAdded)
                {
                        // Each country shape is found by its id attribute and given a fill. For
                        // example, code FR turns id="FR" into id="FR" fill="<category color>"
                        // inside the SVG text.
                        replacementDictionary.Add($"id=\"{codeIso}\"", $"id=\"{codeIso}\" fill=\"{BindingContext.SelectedCategory.Color}\"");
                    }
                } 
            }

            var image = new SvgCachedImage
            {
                ReplaceStringMap = replacementDictionary,
                HeightRequest    = 153,
                WidthRequest     = 318,
                Source           = "world.svg"
            };

            // Clearing first keeps a single map image, since this method runs on every
            // MoreInformationLoaded.
            Map.Children.Clear();
            Map.Children.Add(image);
        }

        private void ReinstantiateCarousel()
        {
            // The new carousel is given the same four event handlers and picker command as the old
            // one before it replaces it in the refresh container.
            var newContainer        = new BCObservationDetailCarouselView();
            newContainer.PositionChanged += PositionChanged;
            newContainer.SeeMoreDescriptionClicked += SeeMoreDescriptionClicked;
            newContainer.StackLayoutSizeChanged    += StackLayoutSizeChanged;
            newContainer.TranslateObservationDescriptionTapped += TranslateObservationDescriptionTapped;
            newContainer.ShowPickerCommand = BindingContext.ShowPickerCommand;
            var oldContainer = CarouselView;
            CardsRefreshContainer.Content = newContainer;
            CarouselView           = newContainer;
            // A fresh carousel starts at position 0, so the indicator is reset to show "1".
            UpdateIndicators(0);

            // Handlers are removed from the old carousel only after the swap, so the discarded
            // instance no longer calls back into this page or holds the command.
            oldContainer.PositionChanged -= PositionChanged;
            oldContainer.SeeMoreDescriptionClicked -= SeeMoreDescriptionClicked;
            oldContainer.StackLayoutSizeChanged    -= StackLayoutSizeChanged;
            oldContainer.TranslateObservationDescriptionTapped -= TranslateObservationDescriptionTapped;
            oldContainer.ShowPickerCommand = null;
        }

        private void SeeMoreClicked(object sender, EventArgs e)
        {
            SeeMoreLabel.IsVisible  = false;
            SeeLessLabel.IsVisible  = true;

            Expand();
        }

        private void SeeLessClicked(object sender, EventArgs e)
        {
            SeeLessLabel.IsVisible = false;
            SeeMoreLabel.IsVisible = true;

            Contract();
        }

        private void Expand()
        {
            // Whichever label is showing is used: the translated one when a translation exists,
            // otherwise the original response.
            var officialResponseLabel =
                BindingContext.TranslatedOfficialResponse != null ? TranslatedOfficialResponse : OfficialResponse;
            // Int32.MaxValue lifts the line limit set by Contract.
            officialResponseLabel.MaxLines      = Int32.MaxValue;
            officialResponseLabel.LineBreakMode = LineBreakMode.WordWrap;
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the text itself was shortened by Contract, so the full response must
                // be written back as well.
                officialResponseLabel.Text = BindingContext.TranslatedOfficialResponse != null ? BindingContext.TranslatedOfficialResponse : BindingContext.OfficialResponse.Response;
            }

            expanded = true;
        }

        private void Contract()
        {
            var officialResponseLabel =
                BindingContext.TranslatedOfficialResponse != null ? TranslatedOfficialResponse : OfficialResponse;
            if (Device.RuntimePlatform == Device.Android)
            {
                // On Android the text is cut to fit 5 lines at the label's current font and width,
                // ending in "...". The label must already be laid out for its width to be
                // meaningful.
                officialResponseLabel.Text = TextUtils.GetTruncatedText(BindingContext.TranslatedOfficialResponse != null ? BindingContext.TranslatedOfficialResponse : BindingContext.OfficialResponse.Response,
                    officialResponseLabel.FontSize, officialResponseLabel.FontFamily, 5, officialResponseLabel.Width, "...");
            }
            else
            {
                // Other platforms keep the full text and let the label cut it at 5 lines with a
                // tail ellipsis.
                officialResponseLabel.MaxLines      = 5;
                officialResponseLabel.LineBreakMode = LineBreakMode.TailTruncation;
            }

            expanded = false;
        }
    }
}
