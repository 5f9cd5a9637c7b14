/*
 * Drives the home page behind its XAML. Each time the page appears it attaches theme, refresh,
 * scroll and messaging handlers and restarts two looping animations on thread-pool timers; when it
 * disappears it detaches them, pauses the timers and clears any translated text. Tapping a summary
 * card or a popular observation pushes a detail page after setting ManualRefresh to false, and
 * popular observations are first fetched in full by ContentId. Horizontal scrolling near the end
 * of the priority summaries loads the next page, and the translate taps switch each item between
 * its original and translated text.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Helpers;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCHomePage : BCHomePageXaml
    {
        /// <summary>
        /// Fires every 38 s, starting at once; LoadAnimations disposes and replaces it, and
        /// OnDisappearing pauses it.
        /// </summary>
        private System.Threading.Timer mainAnimationTimer;
        /// <summary>
        /// Fires every 4 s, starting at once, and is handled the same way as the main animation
        /// timer.
        /// </summary>
        private System.Threading.Timer smartSummaryAnimationTimer;
        private readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();
        /// <summary>
        /// The tap handlers are async void, so a second tap during an await would start a second
        /// run; these flags make such taps return early until 500 ms after the run ends.
        /// </summary>
        private bool popularObservationProcessing;
        private bool isTranslatingObservationSummary;
        private bool isTranslatingPopularObservation;
        /// <summary>
        /// Item count when the last load-more started, or 0 after an appearance or refresh, so the
        /// next near-end scroll can load again.
        /// </summary>
        private int lastPositionLoaded;

        public BCHomePage()
        {
            InitializeComponent();

            // Result blocks the constructor until the stored login data has been read.
            var userLogged = SecureStorageServiceUtil.GetDataAsync("login-data").Result;
            // Shows only the first space-separated word, e.g. "A B C" becomes "A".
            UserNameLabel.Text = userLogged.NombreCompleto.Split(' ').FirstOrDefault();

            // iOS uses the white resource for the refresh spinner, and every other platform uses
            // the black one.
            if (Device.RuntimePlatform == Device.iOS)
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            BCRootPage.RootPageInstance.SetBottomSelectedPage(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            BCRootPage.RootPageInstance.ShowBottomMenu();
            this.statusBarStyleManager.SetDarkTheme();

            // These handlers are attached on every appearance and detached in OnDisappearing, so
            // they are never doubled across repeated visits.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BindingContext.RefreshPage += RefreshPage;
            PriorityObservationsSummariesScrollView.Scrolled += PriorityObservationsSummariesScrolled;

            // The tap handlers set this to false before pushing a detail page, so it is restored
            // when the page returns.
            BindingContext.ManualRefresh = true;
            // A refresh started from a detail page reloads the first page without RefreshPage.
            lastPositionLoaded = 0;

            // Restarts both animations from an empty layout each time the page appears.
            LoadAnimations();

            // Project detail messages go to the view model only while this page is visible;
            // OnDisappearing removes the subscription.
            MessagingCenter.Subscribe<Brarovo.Solrivik.BoostTheChange.Model.BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT", BindingContext.ProjectDetail);
        }

        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BindingContext.RefreshPage -= RefreshPage;
            PriorityObservationsSummariesScrollView.Scrolled -= PriorityObservationsSummariesScrolled;
            // Change with Infinite pauses the timers without disposing them, and LoadAnimations
            // disposes them on the next appearance.
            mainAnimationTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            smartSummaryAnimationTimer?.Change(Timeout.Infinite, Timeout.Infinite);

            MessagingCenter.Unsubscribe<Brarovo.Solrivik.BoostTheChange.Model.BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");

            // Translated text is dropped, so items show their original text when the page is shown
            // again.
            if (BindingContext.ObservationSummaryPageItem?.ObservationItems != null)
            {
                foreach (var item in BindingContext.ObservationSummaryPageItem.ObservationItems)
                {
                    ((ObservationSummaryItem)item).TranslatedTitle = null;
                }
            }

            if (BindingContext.ObservationsList != null)
            {
                foreach (var item in BindingContext.ObservationsList)
                {
                    item.TranslatedDescription = null;
                }
            }

            if (BindingContext.ProjectList != null)
            {
                foreach (var item in BindingContext.ProjectList)
                {
                    item.TranslatedTitle = null;
                }
            }

            base.OnDisappearing();
        }

        /// <summary>
        /// A pull-to-refresh resets the load-more marker and restarts the animations, as an
        /// appearance does.
        /// </summary>
        private void RefreshPage(object sender, EventArgs e)
        {
            lastPositionLoaded = 0;
            LoadAnimations();
        }

        private void LoadAnimations()
        {
            // Clearing first keeps children from an earlier run from stacking with the new ones.
            MainAnimationLayout.Children.Clear();
            SmartSummaryAnimationLayout.Children.Clear();
            mainAnimationTimer?.Dispose();
            smartSummaryAnimationTimer?.Dispose();
            // A due time of 0 runs the first tick at once, and each later tick follows 38000 ms
            // after the previous start.
            mainAnimationTimer = new System.Threading.Timer(OnTimerElapsedMainAnimation, null, 0, 38000);
            smartSummaryAnimationTimer = new Timer(OnTimerElapsedSmartSummaryAnimation, null, 0, 4000);
        }

        private async void OnTimerElapsedMainAnimation(object state)
        {
            // Timer callbacks run on a thread-pool thread, so the layout is only touched after
            // marshaling to the main thread.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await AnimationHelper.MainAnimationHome(MainAnimationLayout, ConfigurationFacade.Configuration.BoostTheChange["mainAnimationHome"].ToString());
                // If more than one child remains after the helper returns, the first is removed,
                // so repeated ticks don't let the layout grow.
                if (MainAnimationLayout.Children.Count > 1)
                {
                    MainAnimationLayout.Children.RemoveAt(0);
                }
            });
        }

        private async void OnTimerElapsedSmartSummaryAnimation(object state)
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                // Works like the main animation, but with its own layout and configuration key on
                // a 4 s cycle.
                await AnimationHelper.SmartSummaryAnimationHome(SmartSummaryAnimationLayout, ConfigurationFacade.Configuration.BoostTheChange["smartSummaryAnimationHome"].ToString());
                if (SmartSummaryAnimationLayout.Children.Count > 1)
                {
                    SmartSummaryAnimationLayout.Children.RemoveAt(0);
                }
            });
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            this.statusBarStyleManager.SetDarkTheme();
        }

        private async void PriorityObservationsSummariesScrolled(object sender, ScrolledEventArgs e)
        {
            var position = e.ScrollX;
            // Each summary card takes 136 units of horizontal scroll.
            int elementSize = 136;

            // Truncates to the index of the first visible card, e.g. ScrollX 1000 gives 1000 / 136
            // = 7.35, so index 7.
            var actualPosition = (int)(position / elementSize);
            
            // More items load once the first visible card reaches the third from last, e.g. index
            // 7 of 10 items. lastPositionLoaded holds the item count of the last load, which stops
            // repeated Scrolled events from starting a second load for the same page.
            if (BindingContext.ObservationSummaryPageItem.HasMoreItems &&
                actualPosition >= BindingContext.ObservationSummaryPageItem.ObservationItems.Count - 3 &&
                lastPositionLoaded != BindingContext.ObservationSummaryPageItem.ObservationItems.Count)
            {
                // Set before the await, so Scrolled events raised while the load runs see a
                // matching count and skip.
                lastPositionLoaded = BindingContext.ObservationSummaryPageItem.ObservationItems.Count;
                await BindingContext.LoadMorePriorityObservationsSummariesAsync();
            }
        }

        private void ObservationSummaryTapped(object sender, EventArgs e)
        {
            // Taps from a sender that is not a Grid, or whose BindingContext is not an
            // ObservationSummaryItem, do nothing.
            var observationItem = (sender as Grid)?.BindingContext as ObservationSummaryItem;

            if (observationItem != null)
            {
                BindingContext.ManualRefresh = false;
                // The push is not awaited, so the handler returns while the navigation is still
                // running.
                Navigation.PushAsync(new BCObservationDetailPage(false, BindingContext.RefreshCommandHandler, false)
                {
                    BindingContext = new BCObservationDetailViewModel(
                    observationItem,
                    observationItem.HasGroup
                    )
                });
            }
        }

        private async void PopularObservationTapped(object sender, EventArgs e)
        {
            if (popularObservationProcessing)
            {
                return;
            }

            try
            {
                // The tapped card carries only a base item, and its ContentId is used to fetch the
                // full observation.
                popularObservationProcessing = true; string group = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString(); var observationItem = (sender as Grid)?.BindingContext as ObservationBaseItem;

                if (observationItem != null)
                {
                    var observationCommand = new Service.Request.ObservationRequest(observationItem.ContentId);
                    // A failed fetch throws into the empty catch, so no detail page is pushed.
                    observationItem = new ObservationItem(await observationService.GetObservation(observationCommand));
                }

                if (observationItem != null)
                {
                    BindingContext.ManualRefresh = false; await Navigation.PushAsync(new BCObservationDetailPage(false, BindingContext.RefreshCommandHandler, fromHomePopularObservation: true)
                    {
                        BindingContext = new BCObservationDetailViewModel(
                    (ObservationItem)observationItem,
                    observationItem.HasGroup)
                    });
                }
            }
            catch (Exception) { }
            finally
            {
                // Keeps the flag set a little longer, so a fast second tap is ignored.
                await Task.Delay(500);
                popularObservationProcessing = false;
            }
        }

        private async void TranslateObservationSummaryTapped(object sender, EventArgs e)
        {
            if (isTranslatingObservationSummary)
            {
                return;
            }

            try
            {
                this.isTranslatingObservationSummary = true;
                var grid = sender as Grid;
                var observationItem = grid?.BindingContext as ObservationSummaryItem;

                // A tap on an item that is already translated clears the translation and shows the
                // original title.
                if (observationItem?.TranslatedTitle != null)
                {
                    observationItem.TranslatedTitle = null;
                    return;
                }

                var translatedTitle = await BindingContext.GetTranslation(observationItem.ContentId, "title");
                // A null result leaves the title as it was.
                if (translatedTitle != null)
                {
                    observationItem.TranslatedTitle = translatedTitle;
                    return;
                }
            }
            catch (Exception)
            {
                // A failed request leaves the title untranslated.
            }
            finally
            {
                // Holds the guard for 500 ms after each tap, as the popular-observation handler
                // does.
                await Task.Delay(500);
                this.isTranslatingObservationSummary = false;
            }
        }

        private async void TranslatePopularObservationTapped(object sender, EventArgs e)
        {
            if (isTranslatingPopularObservation)
            {
                return;
            }
            try
            {
                this.isTranslatingPopularObservation = true;
                var grid = sender as Grid;
                // Works like the summary handler, but for popular ObservationItem cards and their
                // description field.
                var observationItem = grid?.BindingContext as ObservationItem;

                // A tap on a translated description switches it back to the original text.
                if (observationItem?.TranslatedDescription != null)
                {
                    observationItem.TranslatedDescription = null;
                    return;
                }

                var translatedDescription = await BindingContext.GetTranslation(observationItem.ContentId, "description");
                // A null translation leaves the description as it was.
                if (translatedDescription != null)
                {
                    observationItem.TranslatedDescription = translatedDescription;
                    return;
                }
            }
            catch (Exception)
            {
                // A failed request leaves the description untranslated.
            }
            finally
            {
                // Holds the guard for 500 ms, so rapid repeat taps are ignored.
                await Task.Delay(500);
                this.isTranslatingPopularObservation = false;
            }
        }
    }
}
