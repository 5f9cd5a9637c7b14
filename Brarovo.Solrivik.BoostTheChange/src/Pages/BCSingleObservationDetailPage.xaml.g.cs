namespace Brarovo.Solrivik.BoostTheChange.Pages {
    using FFImageLoading.Forms;
    using Brarovo.Solrivik.BoostTheChange.ContentViews;
    using Brarovo.Solrivik.Comun.Controls;
    using Brarovo.Solrivik.Comun.Converter;
    using Brarovo.Solrivik.Comun.Localization;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ScrollView = Xamarin.Forms.ScrollView;
    using Brarovo.Solrivik.BoostTheChange.Converters;
    
    
    public partial class BCSingleObservationDetailPage : Brarovo.Solrivik.BoostTheChange.Pages.BCSingleObservationDetailPageXaml {
        private BCSingleObservationDetailPage thisBCSingleObservationDetailPage;
        private BCNavigationBar NavigationBar;
        private PullToRefreshLayout PullToRefreshLayout;
        private Frame FrameObservation;
        private ContentView Shadow;
        private ContentView Shadow2;

        
        private void InitializeComponent() {
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();
            Resources = new ResourceDictionary {
                { "NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter },
                { "UpperCaseConverter", upperCaseConverter },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "AuthorVisibilityConverter", new AuthorVisibilityConverter() }
            };

            thisBCSingleObservationDetailPage = this;
            BackgroundColor = AppColor("ColorBlackBoostTheChange");
            NavigationPage.SetHasNavigationBar(this, false);

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Navigation bar
            NavigationBar = new BCNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.Title = (string)Translate("bc_activity");
            NavigationBar.SetValue(BCNavigationBar.HasLeftIconProperty, true);
            NavigationBar.BackgroundColor = AppColor("ColorBlackBoostTheChange");
            NavigationBar.SetValue(BCNavigationBar.LeftIconActionProperty, BCNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(BCNavigationBar.LeftIconImageProperty, "ic_back_bc_white");
            NavigationBar.SetBinding(BCNavigationBar.NavigationPageProperty, new Binding("Navigation"));
            rootGrid.Children.Add(NavigationBar);

            // Observation content
            PullToRefreshLayout = new PullToRefreshLayout();
            Grid.SetRow(PullToRefreshLayout, 1);
            PullToRefreshLayout.SetValue(PullToRefreshLayout.IsPullToRefreshEnabledProperty, true);
            PullToRefreshLayout.SetBinding(PullToRefreshLayout.RefreshCommandProperty, new Binding("RefreshCommand"));
            PullToRefreshLayout.SetBinding(PullToRefreshLayout.IsRefreshingProperty, new Binding("IsRefreshing"));
            PullToRefreshLayout.IsBCSwipeBack = true;
            PullToRefreshLayout.Margin = ForPlatform(new Thickness(20, 20, 20, 0), new Thickness(0, 0, 0, 0));

            var outerScroll = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            var outerGrid = new Grid();

            FrameObservation = new Frame {
                HasShadow = false,
                Margin = new Thickness(16, 16, 16, 0),
                CornerRadius = 0,
                BackgroundColor = AppColor("ColorBlackBoostTheChange"),
                Padding = new Thickness(16, 2),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(FrameObservation, 0);
            FrameObservation.SetBinding(Frame.BorderColorProperty, new Binding("SelectedCategory.Color"));

            var frameGrid = new Grid();

            var innerScroll = new ScrollView { VerticalScrollBarVisibility = ScrollBarVisibility.Never };
            Grid.SetRow(innerScroll, 0);

            var contentStack = new StackLayout { Spacing = 0 };
            contentStack.SizeChanged += StackLayoutSizeChanged;

            // Header: category, translate button and category icon
            var headerGrid = new Grid {
                Margin = new Thickness(0, 16, 0, 0),
                ColumnSpacing = 0
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var categoryFrame = new Frame {
                CornerRadius = 0,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                Padding = new Thickness(6, 0),
                BackgroundColor = AppColor("ColorBlackBoostTheChange"),
                HasShadow = false,
                Margin = new Thickness(0, 0, 10, 0)
            };
            Grid.SetColumn(categoryFrame, 0);
            categoryFrame.SetBinding(Frame.BorderColorProperty, new Binding("Observation.SelectedCategory.Color"));

            var categoryLabel = new InetLabel {
                HeightRequest = 12,
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            categoryLabel.SetBinding(Label.TextProperty, new Binding("Observation.SubCategoryItem.Name", converter: upperCaseConverter));
            categoryLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            categoryFrame.Content = categoryLabel;
            headerGrid.Children.Add(categoryFrame);

            var translateGrid = new Grid { Padding = new Thickness(0, 0, 5, 0) };
            Grid.SetColumn(translateGrid, 1);
            translateGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Observation.Translatable"));
            var translateTap = new TapGestureRecognizer();
            translateTap.Tapped += TranslateObservationDescriptionTapped;
            translateGrid.GestureRecognizers.Add(translateTap);
            var translateIcon = new InetIcon {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_translatable_bc_white",
                HeightRequest = 19,
                WidthRequest = 19,
                ThemeIsApplied = false
            };
            translateGrid.Children.Add(translateIcon);
            headerGrid.Children.Add(translateGrid);

            var categoryImage = new CachedImage {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 20,
                WidthRequest = 20
            };
            Grid.SetColumn(categoryImage, 2);
            categoryImage.SetBinding(CachedImage.SourceProperty, new Binding("Observation.SelectedCategory.FilledImage"));
            headerGrid.Children.Add(categoryImage);

            contentStack.Children.Add(headerGrid);

            // Title
            var titleStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 10, 0, 0)
            };
            var titleIcon = new InetIcon {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_observation_small_circle_bc_white",
                ThemeIsApplied = false
            };
            titleStack.Children.Add(titleIcon);
            var titleLabel = new InetLabel {
                Text = (string)Translate("bc_observation_detail_observation"),
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                LineHeight = 1.04
            };
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            titleStack.Children.Add(titleLabel);
            contentStack.Children.Add(titleStack);

            // Author
            var userLabel = new InetLabel {
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                LineHeight = 1.28,
                Margin = new Thickness(0, 6, 0, 0)
            };
            userLabel.SetBinding(Label.TextProperty, new Binding("Observation.User", converter: upperCaseConverter));
            userLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            userLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
            contentStack.Children.Add(userLabel);

            // Image
            var observationImage = new CachedImage {
                Aspect = Aspect.AspectFill,
                HeightRequest = 187,
                Margin = new Thickness(0, 16, 0, 0)
            };
            observationImage.SetBinding(CachedImage.SourceProperty, new Binding("Observation.ImageThumbnail"));
            contentStack.Children.Add(observationImage);

            // Original description
            var descriptionLabel = new InetLabel {
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = 1.25,
                Margin = new Thickness(0, 16)
            };
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Observation.TranslatedDescription", converter: nullOrEmptyBooleanConverter, converterParameter: "false"));
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Observation.Description"));
            descriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            descriptionLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            contentStack.Children.Add(descriptionLabel);

            // Translated description
            var translatedDescriptionLabel = new InetLabel {
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = 1.25,
                Margin = new Thickness(0, 16)
            };
            translatedDescriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Observation.TranslatedDescription", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            translatedDescriptionLabel.SetBinding(Label.TextProperty, new Binding("Observation.TranslatedDescription"));
            translatedDescriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            translatedDescriptionLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            contentStack.Children.Add(translatedDescriptionLabel);

            innerScroll.Content = contentStack;
            frameGrid.Children.Add(innerScroll);

            // Fade over the bottom of the description
            Shadow = new ContentView { Margin = new Thickness(0, 80, 0, 0) };
            Grid.SetRow(Shadow, 0);
            var shadowBrush = new LinearGradientBrush {
                StartPoint = new Point(0.5, 0.8),
                EndPoint = new Point(0.5, 1)
            };
            shadowBrush.GradientStops.Add(new GradientStop(AppColor("ColorBlackBoostTheChange00"), 0f));
            shadowBrush.GradientStops.Add(new GradientStop(AppColor("ColorBlackBoostTheChange"), 0.7f));
            shadowBrush.GradientStops.Add(new GradientStop(AppColor("ColorBlackBoostTheChange"), 1f));
            Shadow.Background = shadowBrush;
            frameGrid.Children.Add(Shadow);

            Shadow2 = new ContentView {
                HeightRequest = 80,
                Margin = new Thickness(0, 0, 80, 0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(Shadow2, 0);
            frameGrid.Children.Add(Shadow2);

            // See more
            var seeMoreLabel = new InetLabel {
                Padding = new Thickness(0, 0, 0, 24),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = AppColor("ColorWhiteBoostTheChange")
            };
            Grid.SetRow(seeMoreLabel, 0);
            seeMoreLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            seeMoreLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            var seeMoreTap = new TapGestureRecognizer();
            seeMoreTap.Tapped += SeeMoreDescriptionClicked;
            seeMoreLabel.GestureRecognizers.Add(seeMoreTap);
            var seeMoreSpan = new Span { TextDecorations = TextDecorations.Underline };
            seeMoreSpan.SetBinding(Span.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("see_more")));
            var seeMoreText = new FormattedString();
            seeMoreText.Spans.Add(seeMoreSpan);
            seeMoreLabel.FormattedText = seeMoreText;
            frameGrid.Children.Add(seeMoreLabel);

            FrameObservation.Content = frameGrid;
            outerGrid.Children.Add(FrameObservation);
            outerScroll.Content = outerGrid;
            PullToRefreshLayout.Content = outerScroll;
            rootGrid.Children.Add(PullToRefreshLayout);

            // Separator
            var separator = new BoxView {
                HeightRequest = 1,
                BackgroundColor = AppColor("ColorWhiteBoostTheChange")
            };
            Grid.SetRow(separator, 2);
            rootGrid.Children.Add(separator);

            // See group button
            var seeGroupFrame = new Frame {
                HasShadow = false,
                CornerRadius = 0,
                BorderColor = AppColor("ColorWhiteBoostTheChange"),
                BackgroundColor = AppColor("ColorBlackBoostTheChange"),
                Margin = new Thickness(16, 18, 16, 51),
                Padding = new Thickness(21, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = ForPlatform(30d, 20d)
            };
            Grid.SetRow(seeGroupFrame, 3);
            var seeGroupTap = new TapGestureRecognizer();
            seeGroupTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SeeGroupCommand", source: this));
            seeGroupFrame.GestureRecognizers.Add(seeGroupTap);

            var seeGroupStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center
            };
            var seeGroupLabel = new InetLabel {
                TextColor = AppColor("ColorWhiteBoostTheChange"),
                VerticalOptions = LayoutOptions.Center,
                LineHeight = 1.24,
                Margin = ForPlatform(new Thickness(0, 3, 4, 0), new Thickness(0, 0, 4, 0))
            };
            seeGroupLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("bc_see_group")));
            seeGroupLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            seeGroupLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            seeGroupStack.Children.Add(seeGroupLabel);
            var seeGroupIcon = new InetIcon {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = "ic_arrow_right_up_bc_white",
                ThemeIsApplied = false,
                Margin = new Thickness(4, 0, 0, 0)
            };
            seeGroupStack.Children.Add(seeGroupIcon);
            seeGroupFrame.Content = seeGroupStack;
            rootGrid.Children.Add(seeGroupFrame);

            Content = rootGrid;
        }

        private static Color AppColor(string key) {
            return (Color)Application.Current.Resources[key];
        }

        private static object Translate(string key) {
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T ForPlatform<T>(T android, T iOS) {
            switch (Device.RuntimePlatform) {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                default:
                    return default(T);
            }
        }
    }
}
