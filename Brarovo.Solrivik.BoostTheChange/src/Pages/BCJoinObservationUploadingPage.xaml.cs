/*
 * Sets up the upload step of the join-observation flow each time the page appears. It hides the
 * root page's bottom menu and forces a dark status bar. It rebuilds a segmented progress bar whose
 * last segment is highlighted, with three segments when the view model's FromJoinObservation is
 * set and four otherwise. It shows an observation count one higher than the stored one, computed
 * only on the first appearance. While visible, it listens for OS theme changes and for the view
 * model's IsPublishing changes; OnDisappearing removes both handlers, so the two methods must stay
 * paired.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCJoinObservationUploadingPage : BCJoinObservationUploadingPageXaml
    {
        /// <summary>
        /// Set on the first appearance so later appearances, such as returning from another page,
        /// do not add one to the count again.
        /// </summary>
        private bool observationsCountSet;
        public BCJoinObservationUploadingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            BCRootPage.RootPageInstance.HideBottomMenu();
            statusBarStyleManager.SetDarkTheme();

            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BindingContext.PropertyChanged += IsPublishingPropertyChanged;

            // OnAppearing can run many times, so the bar is emptied first; without this, columns
            // and segments would pile up on each appearance.
            ProgressBar.Children.Clear();
            ProgressBar.ColumnDefinitions.Clear();
            if (BindingContext.FromJoinObservation)
            {
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Index 2, the last of three equal star columns, gets the indicator color and
                // indexes 0 and 1 are white, so the bar reads as step three of three.
                for (int i = 0; i < 3; i++)
                {
                    var boxView = new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = i == 2
                        ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"]
                        : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]

                    };
                    Grid.SetColumn(boxView, i);
                    ProgressBar.Children.Add(boxView);
                }
            }
            else
            {
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Same layout with four columns, where only index 3 is highlighted.
                for (int i = 0; i < 4; i++)
                {
                    var boxView = new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = i == 3
                        ? (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"]
                        : (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]

                    };
                    Grid.SetColumn(boxView, i);
                    ProgressBar.Children.Add(boxView);
                }
            }
            if (observationsCountSet)
            {
                return;
            }
            observationsCountSet = true;
            // Existing label text is read as an integer and incremented, so "4" becomes "5";
            // int.Parse needs that text to be numeric.
            if (ObservationsCount.Text != null)
            {
                ObservationsCount.Text = (int.Parse(ObservationsCount.Text) + 1).ToString();
            }
            else
            {
                // The group's tag count is used when ObservationGroup is set, otherwise the
                // summary's tag count.
                string observationsCount = (BindingContext.ObservationGroup != null) ? BindingContext.ObservationGroup.GroupTag.ObservationsCount : BindingContext.ObservationSummary.GroupTag.ObservationsCount;
                // For example, "7" displays "8", while text that is not a number is shown
                // unchanged.
                ObservationsCount.Text = int.TryParse(observationsCount, out int count)
                                         ? (count + 1).ToString()
                                         : observationsCount;
            }
        }

        /// <summary>
        /// Removing the handlers keeps them from firing while the page is hidden and from being
        /// added twice on the next appearance.
        /// </summary>
        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BindingContext.PropertyChanged -= IsPublishingPropertyChanged;

            base.OnDisappearing();
        }

        /// <summary>
        /// The page always uses the dark status bar, so it is set again whenever the OS theme
        /// changes.
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        /// <summary>
        /// Only IsPublishing changes matter here; other property changes on the view model are
        /// ignored.
        /// </summary>
        private void IsPublishingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BindingContext.IsPublishing))
            {
                // While publishing, the page ignores touches, the right label is disabled and the
                // back icon is grayed; all three are restored when IsPublishing turns false.
                thisBCJoinObservationUploadingPage.InputTransparent = BindingContext.IsPublishing;
                NavigationBar.RightLabelEnabled = !BindingContext.IsPublishing;

                NavigationBar.LeftIconImage = BindingContext.IsPublishing
                                              ? "ic_back_gray"
                                              : "ic_back_bc_white";
            }
        }
    }
}
