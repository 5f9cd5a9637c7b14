/*
 * Shows a project's detail screen and builds parts of its layout in code from the bound view
 * model. On appearing, the page styles the status bar and icon, hides the root page's bottom menu,
 * subscribes to theme changes and to the view model's DataLoaded event, and calls ShowData at
 * once. ShowData decides which sections, separators and option panels are visible, and rebuilds
 * the goals, statistics, team and observation content. On disappearing, the page removes both
 * handlers and resets every translated title and scope on the project, observations and
 * participation items to null.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectDetailPage : BCProjectDetailPageXaml
    {
        bool isTranslatingProjectDetails = false;
        bool isTranslatingObservationSummary = false;
        bool isTranslatingParticipation = false;

        readonly IBCTranslateService bcTranslateService = DependencyService.Get<IBCTranslateService>();

        public BCProjectDetailPage()
        {
            InitializeComponent();
            // The pull-to-refresh indicator is white on iOS and black elsewhere. Both resource
            // keys must exist and hold a Color, or the cast throws.
            if (Device.RuntimePlatform == "iOS")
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
            // Light and dark values are both white, so the icon stays white whatever the OS theme.
            ScrollToTopIcon.SetAppThemeColor(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, Color.White, Color.White);

            statusBarStyleManager.SetDarkTheme();

            BCRootPage.RootPageInstance.HideBottomMenu();

            // UpdateOSAppTheme is reached through the type, not an instance, so it holds a
            // reference to this page. OnDisappearing removes this handler, or a new one would be
            // added on every appearance.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BindingContext.DataLoaded += DataLoaded;

            // The first call shows data that is already loaded. DataLoaded repeats the call when
            // later data arrives.
            ShowData();
        }

        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            BindingContext.DataLoaded -= DataLoaded;

            // The translated title and scope are cleared each time the page leaves the screen, so
            // any translation is dropped before the next appearance.
            if (BindingContext.ProjectItem?.TranslatedTitle != null)
            {
                BindingContext.ProjectItem.TranslatedTitle = null;
            }
            if (BindingContext.ProjectItem?.TranslatedScope != null)
            {
                BindingContext.ProjectItem.TranslatedScope = null;
            }
            if (BindingContext.InspiredObservations?.ObservationItems != null)
            {
                foreach (var observation in BindingContext.InspiredObservations.ObservationItems)
                {
                    // The cast expects every observation item to be an ObservationSummaryItem. Any
                    // other type throws InvalidCastException here.
                    var summaryItem = (ObservationSummaryItem)observation;
                    summaryItem.TranslatedTitle = null;
                }
            }
            if (BindingContext.ParticipationGroups != null)
            {
                foreach (var group in BindingContext.ParticipationGroups)
                {
                    // Each group's ParticipationItems must be non-null, or the loop throws.
                    foreach (var item in group.ParticipationItems)
                    {
                        item.TranslatedTitle = null;
                    }
                }
            }

            base.OnDisappearing();
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();

            ScrollToTopIcon.SetAppThemeColor(Xamarin.CommunityToolkit.Effects.IconTintColorEffect.TintColorProperty, Color.White, Color.White);
        }

        void DataLoaded(object sender, EventArgs e)
        {
            // The whole layout is recomputed. The grid builders clear their children and
            // definitions first, so repeated loads do not stack duplicate rows.
            ShowData();
        }

        private void ShowData()
        {
            if (BindingContext.ProjectItem?.Goals?.Any() == true)
            {
                ShowGoals();
                GoalsGrid.IsVisible = true;

                // ScopeBoxView is only made visible when goals exist and the scope is non-empty.
                // This method never sets it back to false.
                if (!string.IsNullOrEmpty(BindingContext.ProjectItem?.Scope))
                {
                    ScopeBoxView.IsVisible = true;
                }
            }
            else
            {
                GoalsGrid.IsVisible = false;
            }

            // Visibility is assigned first and then reused as the condition, so the statistics are
            // only built when the list has items.
            StatisticsGrid.IsVisible = BindingContext.ProjectItem?.Statistics?.Any() == true;
            if (StatisticsGrid.IsVisible)
            {
                ShowStatistics();
            }

            TeamGrid.IsVisible = BindingContext.ProjectItem?.Members?.Any() == true;
            if (TeamGrid.IsVisible)
            {
                ShowTeam();
            }

            // The more-information area appears if any of goals, scope, statistics, members or
            // link has content.
            MoreInformationView.IsVisible = (BindingContext.ProjectItem?.Goals?.Any() == true ||
                                    !string.IsNullOrEmpty(BindingContext.ProjectItem?.Scope) ||
                                    BindingContext.ProjectItem?.Statistics?.Any() == true ||
                                    BindingContext.ProjectItem?.Members?.Any() == true ||
                                    !string.IsNullOrEmpty(BindingContext.ProjectItem?.Link)
                                    );

            FirstOptionDetails.IsVisible = MoreInformationView.IsVisible;
            if (!FirstOptionDetails.IsVisible)
            {
                // If the first option panel is hidden, its opened flag is reset so the view model
                // does not report it as open.
                BindingContext.FirstOptionOpened = false;
            }

            // Each separator is shown only when some section listed before it has content. For
            // example, with no goals, a scope of "x" and one statistic, the statistics, team and
            // link separators are all visible.
            StatisticsBoxView.IsVisible = (BindingContext.ProjectItem?.Goals?.Any() == true ||
                                           !string.IsNullOrEmpty(BindingContext.ProjectItem?.Scope));

            TeamBoxView.IsVisible = (BindingContext.ProjectItem?.Goals?.Any() == true ||
                                    !string.IsNullOrEmpty(BindingContext.ProjectItem?.Scope) ||
                                    BindingContext.ProjectItem?.Statistics?.Any() == true);

            LinkBoxView.IsVisible = (BindingContext.ProjectItem?.Goals?.Any() == true ||
                                    !string.IsNullOrEmpty(BindingContext.ProjectItem?.Scope) ||
                                    BindingContext.ProjectItem?.Statistics?.Any() == true ||
                                    BindingContext.ProjectItem?.Members?.Any() == true);

            if (BindingContext.InspiredObservations?.ObservationItems?.Any() == true)
            {
                // Observations force the more-information area on even when FirstOptionDetails is
                // hidden. Otherwise its visibility falls back to that of the first option.
                MoreInformationView.IsVisible = true;
                SecondOptionDetails.IsVisible = true;
                ShowInspiredObservations();
            }
            else
            {
                MoreInformationView.IsVisible = FirstOptionDetails.IsVisible;
                BindingContext.SecondOptionOpened = false;
                SecondOptionDetails.IsVisible = false;
            }
        }

        /// <summary>
        /// Passing translatedGoals renders those strings in place of the project's goals. With no
        /// argument, ProjectItem.Goals must be non-null. ShowData only calls this method after
        /// checking that the goals have items.
        /// </summary>
        private void ShowGoals(List<string> translatedGoals = null)
        {
            Goals.Children.Clear();
            Goals.RowDefinitions.Clear();
            Goals.ColumnDefinitions.Clear();
            // There are two equal star columns: the 1-based number in column 0 and the goal text
            // in column 1.
            Goals.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Goals.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int i = 0;
            // Each goal gets its own row. For goals ["a","b"], row 0 holds "1" and "a", and row 1
            // holds "2" and "b".
            foreach (string goal in translatedGoals ?? BindingContext.ProjectItem.Goals)
            {
                Goals.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                InetLabel titleLabel = new InetLabel
                {
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraCn"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["32HelveticaSize"],
                    Text = (i + 1).ToString()
                };

                InetLabel descriptionLabel = new InetLabel
                {
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["14HelveticaSize"],
                    LineHeight = 1.22,
                    Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 0, 0, 0) : new Thickness(0, 5, 0, 0),
                    Text = goal
                };

                Goals.Children.Add(titleLabel, 0, i);
                Goals.Children.Add(descriptionLabel, 1, i);

                i++;
            }
        }

        /// <summary>
        /// Statistics fill a two-column grid left to right. Translated statistics replace the
        /// project's own when given.
        /// </summary>
        private void ShowStatistics(List<BCStatistic> translatedStatistics = null)
        {
            Statistics.Children.Clear();
            Statistics.RowDefinitions.Clear();
            Statistics.ColumnDefinitions.Clear();
            Statistics.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Statistics.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int i = 0;
            foreach (BCStatistic item in translatedStatistics ?? BindingContext.ProjectItem.Statistics)
            {
                // A new row is added only for even indexes. For three items: i=0 adds row 0 and
                // takes column 0, i=1 takes row 0 column 1, and i=2 adds row 1 and takes column 0.
                if (i % 2 == 0)
                {
                    Statistics.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                }

                InetLabel numberLabel = new InetLabel
                {
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["26HelveticaSize"],
                    Text = item.Number,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                InetLabel conceptLabel = new InetLabel
                {
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["14HelveticaSize"],
                    Text = item.Concept,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                // The border uses the selected category's hex color. SelectedCategory and its
                // Color must be set, or this line throws.
                var statisticFrame = new Frame()
                {
                    BorderColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.Color),
                    HasShadow = false,
                    Padding = new Thickness(16, 8),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = (Comun.Utils.Globals.Globals.ScreenWidth - 145) / 2,
                    CornerRadius = 0,
                    BackgroundColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                    Content = new StackLayout
                    {
                        Spacing = 2,
                        Children =
                        {
                            numberLabel,
                            conceptLabel
                        }
                    }
                };

                // The column is i % 2 and the row is i / 2, matching the rows added above.
                Statistics.Children.Add(statisticFrame, i % 2, i / 2);

                i++;
            }
        }
    }
}
