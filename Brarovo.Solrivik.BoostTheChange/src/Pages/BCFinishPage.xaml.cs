/*
 * Closing page of a Boost The Change flow: a progress strip sized by how the flow was entered, a
 * grid of repeated icons, and a button choice that depends on the bound view model. The
 * constructor stores three flags, and OnFirstAppearing reads them once to build the strip.
 * OnAppearing and OnDisappearing pair up to subscribe and unsubscribe the theme handler and to
 * hide and then show the root page's bottom menu. The two click handlers either start idea
 * creation from the main observation or return to the last registered subprocess page.
 */
using System;

using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCFinishPage : BCFinishPageXaml
    {
        #region Properties

        /// <summary>
        /// Flags captured at construction and read only in OnFirstAppearing to pick how many
        /// progress segments to draw.
        /// </summary>
        bool fromCreateObservation;
        bool joinIdea;
        bool joinObservation;

        #endregion Properties


        #region Builders

        public BCFinishPage(bool fromCreateObservation, bool joinIdea = false, bool joinObservation = false)
		{
			InitializeComponent();

            this.fromCreateObservation = fromCreateObservation;
            this.joinIdea = joinIdea;
            this.joinObservation = joinObservation;
        }

        #endregion Builders


        #region Private methods
        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // Joining an idea or observation gives three segments, a flow not started from
            // observation creation gives two, and any other case gives four. For example,
            // fromCreateObservation true with both join flags false falls to the else branch and
            // draws four.
            if (joinIdea || joinObservation)
            {
                // Star widths of 1 split the strip evenly, so three columns each take a third of
                // the width.
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                for (int i = 0; i < 3; i++)
                {
                    BoxView progress = new BoxView()
                    {
                        HeightRequest = 1,
                        BackgroundColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                    };
                    // Each segment is a 1-unit-high box placed in its own column, so the column
                    // count and the loop bound must stay equal.
                    Grid.SetColumn(progress, i);
                    ProgressBar.Children.Add(progress);
                }
            }
            else if (!joinIdea && !fromCreateObservation)
            {
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                for (int i = 0; i < 2; i++)
                {
                    BoxView progress = new BoxView()
                    {
                        HeightRequest = 1,
                        BackgroundColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                    };
                    Grid.SetColumn(progress, i);
                    ProgressBar.Children.Add(progress);
                }
            }
            else
            {
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ProgressBar.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                for (int i = 0; i < 4; i++)
                {
                    BoxView progress = new BoxView()
                    {
                        HeightRequest = 1,
                        BackgroundColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                    };
                    Grid.SetColumn(progress, i);
                    ProgressBar.Children.Add(progress);
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The theme handler subscribed below reapplies this dark status bar whenever the OS
            // theme changes while the page is showing.
            statusBarStyleManager.SetDarkTheme();

            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.HideBottomMenu();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Of the 4x4 cells this fills (0,0), (1,1) to (1,3) and every cell of rows 2
                    // and 3, giving 12 icons and leaving (0,1) to (0,3) and (1,0) empty.
                    if ((i == 0 && j == 0) || (i == 1 && j != 0) || (i != 0 && i != 1))
                    {
                        CachedImage icon = new CachedImage()
                        {
                            Source = BindingContext.Image,
                            HeightRequest = (Globals.ScreenWidth - 40) / 4,
                            WidthRequest = (Globals.ScreenWidth - 40) / 4
                        };
                        Grid.SetRow(icon, i);
                        Grid.SetColumn(icon, j);
                        Icons.Children.Add(icon);
                    }
                }
            }

            Icons.WidthRequest = Globals.ScreenWidth - 40;

            // Only one of the two button layouts is made visible, chosen by whether the view model
            // has a main observation.
            if (BindingContext.MainObservation == null)
            {
                SingleButton.IsVisible = true;
            }
            else
            {
                DoubleButton.IsVisible = true;
            }
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing here balances the subscription in OnAppearing, so the static event
            // does not keep calling this page after it leaves.
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.ShowBottomMenu();

            base.OnDisappearing();
        }

        void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        void AddIdeaOnClicked(object sender, EventArgs e)
        {
            // The first subprocess page is registered before pushing, so the idea flow has a point
            // to return to.
            BCRootPage.RootPageInstance.RegisterSubprocessFirstPage(null, true);
            Navigation.PushAsync(new BCCreateIdeaPage(fromCreateObservation, false)
            {
                BindingContext = new BCCreateIdeaViewModel(BindingContext.MainObservation, BindingContext.MainObservation.HasGroup, null, false, null)
            });
        }

        void SkipOnClicked(object sender, EventArgs e)
        {
            // Skipping pushes no new page and goes back to the last page registered as a
            // subprocess page.
            BCRootPage.RootPageInstance.PopToLastSubprocessPage(false);
        }

        #endregion Private methods
    }
}
