/*
 * Shows one idea as a single-item carousel sized to the screen, reveals or hides the "see more"
 * controls depending on whether the text overflows its frame, and translates the idea's answers on
 * tap. OnAppearing computes the carousel height and subscribes to the theme-change event and the
 * view model's DataLoaded event, and OnDisappearing removes both subscriptions. When data arrives,
 * DataLoaded places the loaded idea in the carousel at that height. TranslateIdeaTapped runs
 * TranslateField for eight answer fields at once, and the isTranslating flag blocks overlapping
 * taps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCSingleIdeaDetailPage : BCSingleIdeaDetailPageXaml
    {
        #region Variables
        double carouselHeight;
        IdeaItem idea;
        bool isTranslating;

        #endregion

        #region LifeCycle
        public BCSingleIdeaDetailPage()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.iOS)
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A height of -1 means the bars have not been laid out yet, so a fixed 245 is
            // subtracted instead; for a screen height of 800 this gives 555.
            if (NavigationBar.Height == -1 || SeeGroup.Height == -1)
            {
                carouselHeight = Brarovo.Solrivik.Comun.Utils.Globals.Globals.ScreenHeight - (double)245;
            }
            else
            {
                // With measured bars, for example 800 - 60 - 80 - 120 gives 540.
                carouselHeight = Brarovo.Solrivik.Comun.Utils.Globals.Globals.ScreenHeight - NavigationBar.Height - SeeGroup.Height - (double)120;
            }

            statusBarStyleManager.SetDarkTheme();//Mandamos el estilo status bar
            ViewModels.BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;//Asignacion del evento de cambio de thema
            BCRootPage.RootPageInstance.HideBottomMenu();

            // Subscribed on every appearance and removed in OnDisappearing, so handlers do not
            // pile up across visits.
            BindingContext.DataLoaded += DataLoaded;
        }

        protected override void OnDisappearing()
        {
            ViewModels.BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;//Eliminacion del evento de cambio de thema
            BindingContext.DataLoaded -= DataLoaded;

            base.OnDisappearing();
        }

        #endregion

        #region Methods

        private void DataLoaded(object sender, EventArgs e)
        {
            // The carousel needs a list, so the single idea is wrapped in one; carouselHeight is
            // already set because OnAppearing computes it before subscribing.
            SingleObservation.ItemsSource = new List<IdeaItem>() { BindingContext.Idea };
            SingleObservation.HeightRequest = carouselHeight;
            ((Frame)SingleObservation.Children[0]).HeightRequest = carouselHeight;
        }

        void StackLayoutSizeChanged(object sender, EventArgs e)
        {
            // Walks up a fixed layout of StackLayout, ScrollView, Grid and Frame; a different
            // nesting makes these casts throw.
            Xamarin.Forms.StackLayout stactLayout = (Xamarin.Forms.StackLayout)sender;
            Xamarin.Forms.Grid seeMoreTextGrid = (Xamarin.Forms.Grid)((Xamarin.Forms.ScrollView)stactLayout.Parent).Parent;
            Xamarin.Forms.Frame frameContainer = (Xamarin.Forms.Frame)seeMoreTextGrid.Parent;

            // Children 1 and 3 appear only when the text is taller than its frame, that is, when
            // it overflows.
            seeMoreTextGrid.Children[1].IsVisible = frameContainer.Height < stactLayout.Height;
            seeMoreTextGrid.Children[3].IsVisible = frameContainer.Height < stactLayout.Height;
        }

        /// <summary>
        /// Evento de cambio de thema
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        private void SeeMoreClicked(object sender, EventArgs e)
        {
            // Hides the tapped label and the grid's children 1 and 2 once the text has been
            // expanded.
            Brarovo.Solrivik.Comun.Controls.InetLabel label = (Brarovo.Solrivik.Comun.Controls.InetLabel)sender;
            label.IsVisible = false;
            Xamarin.Forms.Grid seeMoreTextGrid = (Xamarin.Forms.Grid)label.Parent;
            Xamarin.Forms.ContentView contentViewBackward = (ContentView)seeMoreTextGrid.Children[1];
            Xamarin.Forms.ContentView contentViewForward = (ContentView)seeMoreTextGrid.Children[2];
            contentViewBackward.IsVisible = false;
            contentViewForward.IsVisible = false;
        }

        async void TranslateIdeaTapped(object sender, EventArgs e)
        {
            // Ignores taps while a translation is still running.
            if (isTranslating)
            {
                return;
            }

            try
            {
                isTranslating = true;

                var stackLayout = sender as Xamarin.Forms.StackLayout;
                // Kept in a field because TranslateField reads idea.ContentId.
                idea = stackLayout?.BindingContext as IdeaItem;

                // Each lambda is invoked at once, so all eight requests run concurrently, and each
                // stores its result as soon as it completes.
                await Task.WhenAll(new List<Task> {
                    new Func<Task>(async () => idea.TranslatedSolution  = await TranslateField(idea.TranslatedSolution, "solution"))(),
                    new Func<Task>(async () => idea.TranslatedImpact  = await TranslateField(idea.TranslatedImpact, "impact"))(),
                    new Func<Task>(async () => idea.TranslatedInspiration = await TranslateField(idea.TranslatedInspiration, "inspiration"))(),
                    new Func<Task>(async () => idea.TranslatedNeeds = await TranslateField(idea.TranslatedNeeds, "needs"))(),
                    new Func<Task>(async () => idea.TranslatedBudget = await TranslateField(idea.TranslatedBudget, "budget"))(),
                    new Func<Task>(async () => idea.TranslatedWho = await TranslateField(idea.TranslatedWho, "who"))(),
                    new Func<Task>(async () => idea.TranslatedTime = await TranslateField(idea.TranslatedTime, "time"))(),
                    new Func<Task>(async () => idea.TranslatedRisks = await TranslateField(idea.TranslatedRisks, "risks"))()
                });
            }
            catch (Exception)
            {
                // A failed request leaves the answers it could not load as they were.
            }
            finally
            {
                // Keeps the flag set for another half second so that quick repeated taps are still
                // ignored.
                await Task.Delay(500);
                isTranslating = false;
            }
        }

        async Task<string> TranslateField(string translatedAnswer, string path)
        {
            // An answer that is already translated is set back to null, so a second tap clears the
            // translations instead of fetching them again.
            if (translatedAnswer != null)
            {
                return null;
            }
            return await BindingContext.GetTranslation(idea.ContentId, path);
        }

        #endregion
    }
}
