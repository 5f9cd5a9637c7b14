/*
 * Builds the projects page: a navigation bar above a pull-to-refresh list, and a floating plus
 * button over both. The list header holds a count label, a horizontal row of sort, view-all and
 * category filters, and a no-results panel. InitializeComponent loads the page from run-time XAML
 * when it can. Otherwise it constructs the same named elements in code and registers them in the
 * name scope. Bindings take data and commands from the binding context, while colors and text come
 * from application resources and translation keys.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ScrollView = Xamarin.Forms.ScrollView;
using Brarovo.Solrivik.BoostTheChange.Behaviors;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectsPage : BCProjectsPageXaml {
        /// <summary>
        /// Filled either by name lookup after XAML loading or by direct construction in
        /// InitializeComponent.
        /// </summary>
        private BCProjectsPage thisBCProjectsPage;
        private BCNavigationBar NavigationBar;
        private PullToRefreshLayout PullToRefreshLayout;
        private ScrollableFlowListView MainList;
        private CachedImage NoResults;

        /// <summary>
        /// Builds the page from its XAML when a XAML file is provided for it at run time.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Must run before the lookups below, which find only names the loaded XAML registered.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(BCProjectsPage));
            thisBCProjectsPage = this.FindByName<BCProjectsPage>("thisBCProjectsPage");
            NavigationBar = this.FindByName<BCNavigationBar>("NavigationBar");
            PullToRefreshLayout = this.FindByName<PullToRefreshLayout>("PullToRefreshLayout");
            MainList = this.FindByName<ScrollableFlowListView>("MainList");
            NoResults = this.FindByName<CachedImage>("NoResults");
        }

        /// <summary>
        /// When XAML resources can be loaded at runtime, the page is built from XAML and the
        /// hand-built tree below is skipped.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                var resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                    AssemblyName = typeof(global::Brarovo.Solrivik.BoostTheChange.Pages.BCProjectsPage).Assembly.GetName(),
                    ResourcePath = "Pages/Project/BCProjectsPage.xaml",
                    Instance = this
                };
                
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(base.GetType()) != null)) {
                __InitComponentRuntime();
                return;
            }

            var upperCaseConverter = new UpperCaseConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();
            var pageResources = new ResourceDictionary();

            var rootGrid = new Grid();
            var contentGrid = new Grid();
            var header = new Grid();
            var projectsCountLabel = new InetLabel();
            var filtersScroll = new ScrollView();
            var filtersGrid = new Grid();
            var sortGrid = new Grid();
            var sortIconGrid = new Grid();
            var sortIcon = new InetIcon();
            var viewAllGrid = new Grid();
            var viewAllInnerGrid = new Grid();
            var viewAllLabel = new InetLabel();
            var categoriesLayout = new BindableStackLayout();
            var categoryItemTemplate = new DataTemplate();
            var noResultsGrid = new Grid();
            var noResultsLabel = new InetLabel();
            var projectItemTemplate = new DataTemplate();
            var plusGrid = new Grid();
            var plusButton = new ImageButton();

            NavigationBar = new BCNavigationBar();
            PullToRefreshLayout = new PullToRefreshLayout();
            MainList = new ScrollableFlowListView();
            NoResults = new CachedImage();
            thisBCProjectsPage = this;

            INameScope nameScope = NameScope.GetNameScope(this);
            if (nameScope == null)
                nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("thisBCProjectsPage", this);
            if (StyleId == null)
                StyleId = "thisBCProjectsPage";
            nameScope.RegisterName("NavigationBar", NavigationBar);
            if (((Element)NavigationBar).StyleId == null)
                ((Element)NavigationBar).StyleId = "NavigationBar";
            nameScope.RegisterName("PullToRefreshLayout", PullToRefreshLayout);
            if (((Element)PullToRefreshLayout).StyleId == null)
                ((Element)PullToRefreshLayout).StyleId = "PullToRefreshLayout";
            nameScope.RegisterName("MainList", MainList);
            if (((Element)MainList).StyleId == null)
                ((Element)MainList).StyleId = "MainList";
            nameScope.RegisterName("NoResults", NoResults);
            if (((Element)NoResults).StyleId == null)
                ((Element)NoResults).StyleId = "NoResults";

            Resources = pageResources;
            pageResources.Add("UpperCaseConverter", upperCaseConverter);
            pageResources.Add("InverseBooleanConverter", inverseBooleanConverter);
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            BackgroundColor = GetResourceColor("ColorBlackBoostTheChange");
            Behaviors.Add(new BCSwipeBackBehavior());

            rootGrid.RowSpacing = 0;
            contentGrid.RowSpacing = 0;
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetValue(BCNavigationBar.HasLeftIconProperty, true);
            NavigationBar.SetValue(BCNavigationBar.LeftIconActionProperty, BCNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(BCNavigationBar.LeftIconImageProperty, "ic_back_bc_white");
            NavigationBar.SetBinding(BCNavigationBar.NavigationPageProperty, new Binding("Navigation"));
            NavigationBar.Title = Translate("bc_projects");
            contentGrid.Children.Add(NavigationBar);

            Grid.SetRow(PullToRefreshLayout, 1);
            PullToRefreshLayout.SetValue(PullToRefreshLayout.IsPullToRefreshEnabledProperty, true);
            PullToRefreshLayout.SetBinding(PullToRefreshLayout.RefreshCommandProperty, new Binding("RefreshCommand"));
            PullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("IsRefreshing"));
            PullToRefreshLayout.IsBCSwipeBack = true;

            MainList.SetValue(ListView.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Never);
            MainList.BackgroundColor = GetResourceColor("ColorBlackBoostTheChange");
            MainList.SetBinding(DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty, new Binding("ProjectPageItem.BCProjectItems"));
            MainList.SetValue(DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, new int?(1));
            MainList.SetValue(FlowListView.FlowLastItemAppearingOffsetProperty, 3);
            MainList.SetBinding(FlowListView.FlowLastItemAppearingCommandProperty, new Binding("LoadMoreCommand"));
            MainList.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            MainList.SetValue(ListView.SelectionModeProperty, ListViewSelectionMode.None);
            MainList.SetValue(ListView.HasUnevenRowsProperty, true);
            MainList.SwipeToBackEnabled = false;

            header.RowSpacing = 0;
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Grid.SetRow(projectsCountLabel, 0);
            projectsCountLabel.Margin = new Thickness(16, 20, 16, 0);
            projectsCountLabel.HorizontalOptions = LayoutOptions.Start;
            projectsCountLabel.VerticalOptions = LayoutOptions.Start;
            projectsCountLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
            projectsCountLabel.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            projectsCountLabel.TextColor = GetResourceColor("ColorWhiteBoostTheChange");
            projectsCountLabel.SetBinding(Label.TextProperty, new Binding("ProjectsCount"));
            header.Children.Add(projectsCountLabel);

            Grid.SetRow(filtersScroll, 1);
            filtersScroll.Orientation = ScrollOrientation.Horizontal;
            filtersScroll.HeightRequest = 32d;
            filtersScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            filtersScroll.Margin = new Thickness(0, 16, 0, 40);

            filtersGrid.ColumnSpacing = 0;
            filtersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            filtersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            filtersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Grid.SetColumn(sortGrid, 0);
            sortGrid.BackgroundColor = GetResourceColor("ColorWhiteBoostTheChange");
            sortGrid.HeightRequest = 32d;
            sortGrid.Padding = new Thickness(1);
            sortGrid.Margin = new Thickness(16, 0, 8, 0);

            sortIconGrid.BackgroundColor = GetResourceColor("ColorBlackBoostTheChange");
            sortIconGrid.HeightRequest = 32d;
            sortIconGrid.WidthRequest = 32d;

            sortIcon.HorizontalOptions = LayoutOptions.Center;
            sortIcon.VerticalOptions = LayoutOptions.Center;
            sortIcon.HeightRequest = 16d;
            sortIcon.WidthRequest = 16d;
            sortIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_up_down_arrows_bc_white"));
            sortIcon.ThemeIsApplied = false;
            sortIconGrid.Children.Add(sortIcon);
            sortGrid.Children.Add(sortIconGrid);
            filtersGrid.Children.Add(sortGrid);

            Grid.SetColumn(viewAllGrid, 1);
            viewAllGrid.BackgroundColor = GetResourceColor("ColorWhiteBoostTheChange");
            viewAllGrid.HeightRequest = 32d;
            viewAllGrid.Margin = new Thickness(0, 0, 8, 0);
            viewAllGrid.Padding = new Thickness(1);
            var viewAllTap = new TapGestureRecognizer();
            viewAllTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FilterAllTapCommand"));
            viewAllGrid.GestureRecognizers.Add(viewAllTap);

            viewAllInnerGrid.BackgroundColor = GetResourceColor("ColorBlackBoostTheChange");
            var allSelectedBackgroundTrigger = new DataTrigger(typeof(Grid)) {
                Binding = new Binding("AllSelected"),
                Value = "true"
            };
            allSelectedBackgroundTrigger.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = GetResourceColor("ColorWhiteBoostTheChange")
            });
            viewAllInnerGrid.Triggers.Add(allSelectedBackgroundTrigger);
            var notAllSelectedBackgroundTrigger = new DataTrigger(typeof(Grid)) {
                Binding = new Binding("AllSelected"),
                Value = "false"
            };
            notAllSelectedBackgroundTrigger.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = GetResourceColor("ColorBlackBoostTheChange")
            });
            viewAllInnerGrid.Triggers.Add(notAllSelectedBackgroundTrigger);

            viewAllLabel.HorizontalOptions = LayoutOptions.Center;
            viewAllLabel.VerticalOptions = LayoutOptions.Center;
            viewAllLabel.Margin = new Thickness(12, 0, 12, 0);
            viewAllLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
            viewAllLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
            viewAllLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("bc_view_all")));

            var allSelectedLabelTrigger = new DataTrigger(typeof(InetLabel)) {
                Binding = new Binding("AllSelected"),
                Value = "true"
            };
            allSelectedLabelTrigger.Setters.Add(new Setter {
                Property = Label.TextColorProperty,
                Value = GetResourceColor("ColorBlackBoostTheChange")
            });
            allSelectedLabelTrigger.Setters.Add(new Setter {
                Property = Label.FontFamilyProperty,
                Value = new DynamicResource("NeueHelveticaforZaraMedium")
            });
            viewAllLabel.Triggers.Add(allSelectedLabelTrigger);
            var notAllSelectedLabelTrigger = new DataTrigger(typeof(InetLabel)) {
                Binding = new Binding("AllSelected"),
                Value = "false"
            };
            notAllSelectedLabelTrigger.Setters.Add(new Setter {
                Property = Label.TextColorProperty,
                Value = GetResourceColor("ColorWhiteBoostTheChange")
            });
            notAllSelectedLabelTrigger.Setters.Add(new Setter {
                Property = Label.FontFamilyProperty,
                Value = new DynamicResource("NeueHelveticaforZaraLt")
            });
            viewAllLabel.Triggers.Add(notAllSelectedLabelTrigger);

            viewAllInnerGrid.Children.Add(viewAllLabel);
            viewAllGrid.Children.Add(viewAllInnerGrid);
            filtersGrid.Children.Add(viewAllGrid);

            Grid.SetColumn(categoriesLayout, 2);
            categoriesLayout.Margin = new Thickness(0, 0, 8, 0);
            categoriesLayout.HeightRequest = 32d;
            categoriesLayout.SetValue(StackLayout.SpacingProperty, 0d);
            categoriesLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            categoriesLayout.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding("CategoryItems"));
            ((IDataTemplate)categoryItemTemplate).LoadTemplate = new CategoryItemTemplate {
                parentValues = new object[] { categoryItemTemplate, categoriesLayout, filtersGrid, filtersScroll, header, MainList, PullToRefreshLayout, contentGrid, rootGrid, this },
                root = this
            }.LoadDataTemplate;
            categoriesLayout.SetValue(BindableStackLayout.ItemTemplateProperty, categoryItemTemplate);
            filtersGrid.Children.Add(categoriesLayout);

            filtersScroll.Content = filtersGrid;
            header.Children.Add(filtersScroll);

            noResultsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoResults"));
            Grid.SetRow(noResultsGrid, 2);

            Grid.SetRow(NoResults, 0);
            NoResults.HorizontalOptions = LayoutOptions.Center;
            NoResults.VerticalOptions = LayoutOptions.Start;
            NoResults.Margin = new Thickness(0, 48, 0, 0);
            NoResults.Scale = 1.08;
            noResultsGrid.Children.Add(NoResults);

            noResultsLabel.Margin = new Thickness(14, 29, 14, 0);
            Grid.SetRow(noResultsLabel, 1);
            noResultsLabel.HorizontalOptions = LayoutOptions.Start;
            noResultsLabel.VerticalOptions = LayoutOptions.Start;
            noResultsLabel.LineHeight = 1.17;
            noResultsLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZaraLt");
            noResultsLabel.SetDynamicResource(Label.FontSizeProperty, "16HelveticaSize");
            noResultsLabel.TextColor = GetResourceColor("ColorWhiteBoostTheChange");
            noResultsLabel.Text = Translate("bc_projects_no_results_text");
            noResultsGrid.Children.Add(noResultsLabel);
            header.Children.Add(noResultsGrid);

            MainList.SetValue(ListView.HeaderProperty, header);
            ((IDataTemplate)projectItemTemplate).LoadTemplate = new ProjectItemTemplate {
                parentValues = new object[] { projectItemTemplate, MainList, PullToRefreshLayout, contentGrid, rootGrid, this },
                root = this
            }.LoadDataTemplate;
            MainList.SetValue(DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, projectItemTemplate);

            PullToRefreshLayout.SetValue(ContentView.ContentProperty, MainList);
            contentGrid.Children.Add(PullToRefreshLayout);
            rootGrid.Children.Add(contentGrid);

            plusGrid.Margin = new Thickness(16);
            plusGrid.HorizontalOptions = LayoutOptions.End;
            plusGrid.VerticalOptions = LayoutOptions.End;
            var plusTap = new TapGestureRecognizer();
            plusTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PlusIconTappedCommand"));
            plusGrid.GestureRecognizers.Add(plusTap);

            plusButton.InputTransparent = true;
            plusButton.CornerRadius = 24;
            plusButton.HeightRequest = 48d;
            plusButton.WidthRequest = 48d;
            plusButton.Source = ImageSource.FromFile("ic_bc_plus");
            plusGrid.Children.Add(plusButton);
            rootGrid.Children.Add(plusGrid);

            Content = rootGrid;
        }

        private static Color GetResourceColor(string key)
        {
            // Throws if the key is missing or not a Color, because the indexer and cast are
            // unchecked.
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Resolves a localization key by calling the translation markup extension directly,
        /// passing no service provider.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
