/*
 * Builds the JoinLife home page in code rather than from XAML and keeps the navigation bar, home
 * pill, title and article list in page members. The converters go into Resources first because the
 * bindings built next read them back from there. Header bindings and shortcut commands resolve by
 * path against the page's binding context, so the view model must expose those names.
 * CreateShortcutButton makes each header tile.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels.JoinLife;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class JoinLifeHomePage : JoinLifeHomePageXaml
    {
        /// <summary>
        /// Builds the page in code: a fixed navigation bar row above a pull-to-refresh scroll area
        /// holding the header, the article list, the podcast sections and a 40-unit bottom spacer
        /// row. Both shortcut grids sit in header row 3, and the IsChangemaker binding and its
        /// inverse keep exactly one of them visible.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "UpperCaseConverter", new UpperCaseConverter() },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "EmptyCollectionToBooleanConverter", new EmptyCollectionToBooleanConverter() },
                { "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() }
            };
            var nullOrEmptyConverter = (IValueConverter)Resources["NullOrEmptyBooleanConverter"];
            var inverseBooleanConverter = (IValueConverter)Resources["InverseBooleanConverter"];

            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            NavigationBar = new InetNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InetNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InetNavigationBar.LeftIconActionProperty, InetNavigationBar.NavigationAction.Back);
            NavigationBar.SetValue(InetNavigationBar.RightIconActionProperty, InetNavigationBar.NavigationAction.None);
            NavigationBar.NavigationTheme = default(Theme);
            NavigationBar.SetValue(InetNavigationBar.HasLineProperty, false);
            NavigationBar.SetBinding(InetNavigationBar.LogoImageProperty, "LogoNavigationBar");
            NavigationBar.SetValue(InetNavigationBar.ShowLogoProperty, true);
            NavigationBar.SetValue(InetNavigationBar.HasLogoTapProperty, false);
            rootGrid.Children.Add(NavigationBar);

            var refreshView = new RefreshView
            {
                RefreshColor = Color.Black,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(refreshView, 1);
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");

            var scrollView = new Xamarin.Forms.ScrollView();

            var contentGrid = new Grid { RowSpacing = 0 };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var headerGrid = new Grid { RowSpacing = 0, Margin = new Thickness(0, 16, 0, 50) };
            Grid.SetRow(headerGrid, 0);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            HomePill = new Grid { RowSpacing = 0, Margin = new Thickness(20, 0) };
            Grid.SetRow(HomePill, 0);
            HomePill.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            HomePillImage = new CachedImage
            {
                LoadingPlaceholder = "transparent_pixel.png",
                ErrorPlaceholder = "transparent_pixel.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                RetryCount = 0
            };
            HomePillImage.SetBinding(CachedImage.SourceProperty, "JoinLifeHeaderHomeItem.HomePill.MediaItem.ImageUrl");
            HomePill.Children.Add(HomePillImage);

            var pillTextGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(30, 20),
                RowSpacing = 0
            };
            pillTextGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pillTextGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var pillTitleLabel = new InetLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            Grid.SetRow(pillTitleLabel, 0);
            pillTitleLabel.SetBinding(Label.TextProperty, "JoinLifeHeaderHomeItem.HomePill.Title");
            pillTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorBoldCn");
            pillTitleLabel.SetDynamicResource(Label.FontSizeProperty, "24SerifSize");
            pillTextGrid.Children.Add(pillTitleLabel);

            var pillSubtitleLabel = new InetLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            Grid.SetRow(pillSubtitleLabel, 1);
            pillSubtitleLabel.SetBinding(Label.TextProperty, "JoinLifeHeaderHomeItem.HomePill.Subtitle");
            pillSubtitleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorBoldCn");
            pillSubtitleLabel.SetDynamicResource(Label.FontSizeProperty, "18SerifSize");
            pillTextGrid.Children.Add(pillSubtitleLabel);

            HomePill.Children.Add(pillTextGrid);
            headerGrid.Children.Add(HomePill);

            var descriptionLabel = new InetLabel
            {
                Margin = new Thickness(35, 60, 35, 58),
                TextColor = Color.Black,
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(descriptionLabel, 1);
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("JoinLifeHeaderHomeItem.Description", converter: nullOrEmptyConverter, converterParameter: "true"));
            descriptionLabel.SetBinding(Label.TextProperty, "JoinLifeHeaderHomeItem.Description");
            descriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
            descriptionLabel.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            headerGrid.Children.Add(descriptionLabel);

            Title = new InetLabel
            {
                Margin = new Thickness(20, 0, 20, 24),
                TextColor = Color.Black,
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(Title, 2);
            Title.SetBinding(VisualElement.IsVisibleProperty, new Binding("JoinLifeHeaderHomeItem.Title", converter: nullOrEmptyConverter, converterParameter: "true"));
            Title.SetBinding(Label.TextProperty, "JoinLifeHeaderHomeItem.Title");
            Title.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
            Title.SetDynamicResource(Label.FontSizeProperty, "24HelveticaSize");
            headerGrid.Children.Add(Title);

            var changemakerButtons = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(20, 0),
                ColumnSpacing = 10
            };
            changemakerButtons.SetBinding(VisualElement.IsVisibleProperty, "IsChangemaker");
            Grid.SetRow(changemakerButtons, 3);
            changemakerButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            changemakerButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            changemakerButtons.Children.Add(CreateShortcutButton(0, "ic_index_black", "generic_index", "GoToIndexCommand"));
            changemakerButtons.Children.Add(CreateShortcutButton(1, "ic_envelop_black", "generic_contact", "GoToContactCommand"));
            headerGrid.Children.Add(changemakerButtons);

            var defaultButtons = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(20, 0),
                ColumnSpacing = 10
            };
            defaultButtons.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsChangemaker", converter: inverseBooleanConverter));
            Grid.SetRow(defaultButtons, 3);
            defaultButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            defaultButtons.Children.Add(CreateShortcutButton(0, "ic_index_black", "generic_index", "GoToIndexCommand"));
            headerGrid.Children.Add(defaultButtons);

            contentGrid.Children.Add(headerGrid);

            JoinLifeListView = new BindableStackLayout { Margin = new Thickness(20, 0, 20, 0) };
            Grid.SetRow(JoinLifeListView, 1);
            JoinLifeListView.SetBinding(BindableStackLayout.ItemsSourceProperty, "JoinLifeHeaderHomeItem.Articles");
            var articleTemplateLoader = new ArticleTemplate { root = this };
            var articleTemplate = new DataTemplate(articleTemplateLoader.LoadDataTemplate);
            articleTemplateLoader.parentValues = new object[] { articleTemplate, JoinLifeListView, contentGrid, scrollView, refreshView, rootGrid, this };
            JoinLifeListView.SetValue(BindableStackLayout.ItemTemplateProperty, articleTemplate);
            contentGrid.Children.Add(JoinLifeListView);

            var podcastsLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 0) };
            Grid.SetRow(podcastsLayout, 2);
            podcastsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("JoinLifeHeaderHomeItem.PodcastsSections", converter: nullOrEmptyConverter, converterParameter: "true"));
            podcastsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "JoinLifeHeaderHomeItem.PodcastsSections");
            var podcastTemplate = new DataTemplate(LoadPodcastSectionTemplate);
            BindableLayout.SetItemTemplate(podcastsLayout, podcastTemplate);
            contentGrid.Children.Add(podcastsLayout);

            scrollView.Content = contentGrid;
            refreshView.Content = scrollView;
            rootGrid.Children.Add(refreshView);

            thisJoinLifeHomePage = this;
            Content = rootGrid;
        }

        /// <summary>
        /// Returns a bordered, tappable shortcut for a grid column; the tap runs the command found
        /// at commandPath on the inherited binding context.
        /// </summary>
        private Border CreateShortcutButton(int column, string icon, string textKey, string commandPath)
        {
            var button = new Border
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50
            };
            // The column index places the tile in the caller's grid; 0 and 1 match the two star
            // columns of the changemaker row.
            Grid.SetColumn(button, column);
            button.SetValue(Border.BorderColorProperty, Color.LightGray);
            button.SetValue(Border.BorderWidthProperty, 1f);

            var tap = new TapGestureRecognizer();
            // The path resolves against the binding context inherited through the button, so the
            // tap runs that command on the page's view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            button.GestureRecognizers.Add(tap);

            var content = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                ColumnSpacing = 10
            };
            // The 25-unit column leaves 5 units beside the 20-unit icon, and the star column gives
            // the label the rest.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var image = new CachedImage
            {
                HeightRequest = 20,
                WidthRequest = 20,
                Source = icon
            };
            Grid.SetColumn(image, 0);
            content.Children.Add(image);

            // The label text is translated once, when the button is built, so a later language
            // change does not update it.
            var label = new InetLabel
            {
                TextColor = Color.Black,
                Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                TextTransform = TextTransform.Uppercase
            };
            Grid.SetColumn(label, 1);
            label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
            label.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            content.Children.Add(label);

            button.SetValue(ContentView.ContentProperty, content);
            return button;
        }
    }
}
