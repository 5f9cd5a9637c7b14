/*
 * Builds the data-export screen in code: a navigation bar above a scrolling grid with descriptions
 * and an export button. Below them, two panels share one row, shown while IsDownloading or
 * DownloadIsCompleted is true.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.InStories.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.Behaviors;

namespace Brarovo.Solrivik.InStories.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ISDownloadDataPage : ISDownloadDataPageXaml
    {
        private void InitializeComponent()
        {
            var upperCaseConverter = new UpperCaseConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();
            Resources = new ResourceDictionary
            {
                { "UpperCaseConverter", upperCaseConverter },
                { "InverseBooleanConverter", inverseBooleanConverter }
            };

            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            Behaviors.Add(new ISSwipeBackBehavior());

            var rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            NavigationBar = new InStoriesNavigationBar();
            Grid.SetRow(NavigationBar, 0);
            NavigationBar.SetBinding(InStoriesNavigationBar.NavigationPageProperty, "Navigation");
            NavigationBar.SetValue(InStoriesNavigationBar.HasLeftIconProperty, true);
            rootGrid.Children.Add(NavigationBar);

            var scrollView = new Brarovo.Solrivik.Comun.Controls.ScrollView();
            Grid.SetRow(scrollView, 1);

            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var descriptionLabel1 = new InStoriesLabel
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(descriptionLabel1, 1);
            Grid.SetColumn(descriptionLabel1, 1);
            descriptionLabel1.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            descriptionLabel1.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            descriptionLabel1.Text = Translate("is_export_description_1");
            contentGrid.Children.Add(descriptionLabel1);

            var descriptionLabel2 = new InStoriesLabel
            {
                Margin = new Thickness(0d, 20d, 0d, 10d),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(descriptionLabel2, 2);
            Grid.SetColumn(descriptionLabel2, 1);
            descriptionLabel2.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            descriptionLabel2.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            descriptionLabel2.Text = Translate("is_export_description_2");
            contentGrid.Children.Add(descriptionLabel2);

            var exportButton = new InStoriesButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 40d,
                WidthRequest = 120d
            };
            Grid.SetRow(exportButton, 4);
            Grid.SetColumn(exportButton, 1);
            exportButton.SetDynamicResource(Button.FontFamilyProperty, "ABCMonumentGroteskRegular");
            exportButton.SetDynamicResource(Button.FontSizeProperty, "14MonumentGroteskSize");
            exportButton.Text = Translate("is_export");
            exportButton.SetBinding(IsEnabledProperty, new Binding("IsDownloading", converter: inverseBooleanConverter));
            exportButton.SetBinding(Button.CommandProperty, "DownloadDataCommand");
            contentGrid.Children.Add(exportButton);

            var downloadingGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetColumn(downloadingGrid, 1);
            Grid.SetRow(downloadingGrid, 6);
            downloadingGrid.SetBinding(IsVisibleProperty, "IsDownloading");
            downloadingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            downloadingGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            downloadingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            downloadingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            downloadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            downloadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            downloadingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var downloadingLabel = new InStoriesLabel();
            Grid.SetRow(downloadingLabel, 0);
            Grid.SetColumn(downloadingLabel, 0);
            downloadingLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            downloadingLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            downloadingLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            downloadingLabel.Text = Translate("is_downloading_file");
            downloadingGrid.Children.Add(downloadingLabel);

            var progressBar = new IndeterminateProgressBar
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(progressBar, 0);
            progressBar.SetBinding(IndeterminateProgressBar.IsRunningProperty, "IsDownloading");
            progressBar.ProgressBarColor = (Color)FindStaticResource("ColorGrayInStories");
            progressBar.HeightRequest = 5d;
            Grid.SetColumn(progressBar, 2);
            downloadingGrid.Children.Add(progressBar);

            var noticeLabel = new InStoriesLabel();
            Grid.SetRow(noticeLabel, 2);
            Grid.SetColumn(noticeLabel, 0);
            Grid.SetColumnSpan(noticeLabel, 3);
            noticeLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            noticeLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            noticeLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            noticeLabel.HorizontalTextAlignment = TextAlignment.Center;
            noticeLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            noticeLabel.Text = Translate("is_download_notice");
            downloadingGrid.Children.Add(noticeLabel);

            contentGrid.Children.Add(downloadingGrid);

            var completedGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetColumn(completedGrid, 1);
            Grid.SetRow(completedGrid, 6);
            completedGrid.SetBinding(IsVisibleProperty, "DownloadIsCompleted");
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            completedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var successLabel = new InStoriesLabel();
            Grid.SetRow(successLabel, 0);
            successLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            successLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            successLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            successLabel.HorizontalTextAlignment = TextAlignment.Center;
            successLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            successLabel.Text = Translate("is_download_success_file");
            completedGrid.Children.Add(successLabel);

            var dateLabel = new InStoriesLabel();
            Grid.SetRow(dateLabel, 2);
            dateLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            dateLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            dateLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            dateLabel.HorizontalTextAlignment = TextAlignment.Center;
            dateLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var dateBinding = new MultiBinding
            {
                StringFormat = Translate("is_download_success_date")
            };
            dateBinding.Bindings.Add(new Binding("CreationDateFile", stringFormat: "{0:dd}"));
            dateBinding.Bindings.Add(new Binding("CreationDateFile", stringFormat: "{0:MMMM}"));
            dateBinding.Bindings.Add(new Binding("CreationDateFile", stringFormat: "{0:HH:mm}"));
            dateLabel.SetBinding(Label.TextProperty, dateBinding);
            completedGrid.Children.Add(dateLabel);

            var openLabel = new InStoriesUnderlineLabel();
            Grid.SetRow(openLabel, 4);
            openLabel.TextColor = (Color)FindStaticResource("ColorBlueHyperLinkInStories");
            openLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            openLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            openLabel.HorizontalTextAlignment = TextAlignment.Center;
            openLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            openLabel.Text = Translate("is_download_open_iexplorer");
            var openTap = new TapGestureRecognizer();
            openTap.SetBinding(TapGestureRecognizer.CommandProperty, "SaveDownloadedFileCommand");
            openLabel.GestureRecognizers.Add(openTap);
            completedGrid.Children.Add(openLabel);

            var moreOptionsLabel = new InStoriesUnderlineLabel();
            Grid.SetRow(moreOptionsLabel, 6);
            moreOptionsLabel.TextColor = (Color)FindStaticResource("ColorBlueHyperLinkInStories");
            moreOptionsLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            moreOptionsLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            moreOptionsLabel.HorizontalTextAlignment = TextAlignment.Center;
            moreOptionsLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            moreOptionsLabel.Text = Translate("is_download_open_more");
            var moreOptionsTap = new TapGestureRecognizer();
            moreOptionsTap.SetBinding(TapGestureRecognizer.CommandProperty, "MoreOptionsToDownloadedFileCommand");
            moreOptionsLabel.GestureRecognizers.Add(moreOptionsTap);
            completedGrid.Children.Add(moreOptionsLabel);

            contentGrid.Children.Add(completedGrid);

            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application's; a key
        /// missing from both makes the indexer throw.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
