/*
 * Builds the notification summary card in code: a notification row above a tappable framed summary
 * with category tags, the title or its translation, counters and a response badge.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationSummaryNotificationView : BCObservationBaseView
    {
        private BCObservationSummaryNotificationView thisBCObservationSummaryNotificationView;
        private BCListedNotification NotificationItem;
        /// <summary>
        /// Shares row 1 with FrameViewXaml but is added first, so it is drawn behind it and its
        /// different margins show as an offset backing frame.
        /// </summary>
        private Frame MultiFrameViewXaml;
        private Frame FrameViewXaml;

        private void InitializeComponent()
        {
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();

            thisBCObservationSummaryNotificationView = this;

            Resources = new ResourceDictionary
            {
                { "NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter },
                { "UpperCaseConverter", upperCaseConverter },
                { "InverseBooleanConverter", inverseBooleanConverter }
            };

            var blackColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];

            Margin = new Thickness(0, 0, 0, 16);
            ColumnSpacing = 0;
            RowSpacing = 0;
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            NotificationItem = new BCListedNotification
            {
                Margin = new Thickness(0, 5, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(NotificationItem, 0);
            NotificationItem.SetBinding(BCListedNotification.NotificationItemProperty, new Binding("Notification"));
            Children.Add(NotificationItem);

            MultiFrameViewXaml = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                Margin = new Thickness(24, 4, 16, 0)
            };
            Grid.SetRow(MultiFrameViewXaml, 1);
            MultiFrameViewXaml.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));
            MultiFrameViewXaml.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CategoryItem.BackgroundColor", source: this));
            Children.Add(MultiFrameViewXaml);

            FrameViewXaml = new Frame
            {
                Padding = new Thickness(14),
                HeightRequest = 122,
                CornerRadius = 0,
                HasShadow = false,
                Margin = new Thickness(20, 0, 20, 5)
            };
            Grid.SetRow(FrameViewXaml, 1);
            FrameViewXaml.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));
            FrameViewXaml.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CategoryItem.BackgroundColorSummary", source: this));
            var detailTap = new TapGestureRecognizer();
            detailTap.Tapped += ObservationDetailTapped;
            FrameViewXaml.GestureRecognizers.Add(detailTap);

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: star, category and subcategory tags, translate button
            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                FlowDirection = FlowDirection.LeftToRight,
                Spacing = 4
            };
            Grid.SetRow(headerStack, 0);

            var starIcon = new InetIcon
            {
                Margin = new Thickness(0, 3, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                WidthRequest = 20
            };
            starIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasStar"));
            starIcon.SetValue(Image.SourceProperty, (ImageSource)"ic_star_filled_bc_black");
            starIcon.ThemeIsApplied = false;
            headerStack.Children.Add(starIcon);

            var categoryFrame = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                BorderColor = blackColor,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 4, 0, 8),
                Padding = new Thickness(6, 0, 6, 0)
            };
            var categoryLabel = new Label
            {
                MaxLines = 1,
                TextColor = blackColor,
                LineHeight = 1.14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            categoryLabel.SetBinding(Label.TextProperty, new Binding("SelectedCategory.Title", converter: upperCaseConverter));
            categoryLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            categoryFrame.Content = categoryLabel;
            headerStack.Children.Add(categoryFrame);

            var subCategoryFrame = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                BorderColor = blackColor,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 4, 10, 8),
                Padding = new Thickness(6, 0, 6, 0)
            };
            var subCategoryLabel = new Label
            {
                MaxLines = 1,
                TextColor = blackColor,
                LineBreakMode = LineBreakMode.TailTruncation,
                LineHeight = 1.14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            subCategoryLabel.SetBinding(Label.TextProperty, new Binding("SubCategoryItem.Name", converter: upperCaseConverter));
            subCategoryLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            subCategoryLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            subCategoryFrame.Content = subCategoryLabel;
            headerStack.Children.Add(subCategoryFrame);

            var translateStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(5, 0)
            };
            translateStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Translatable"));
            var translateTap = new TapGestureRecognizer();
            translateTap.Tapped += TranslateObservationSummary;
            translateStack.GestureRecognizers.Add(translateTap);

            var translateIcon = new InetIcon
            {
                Margin = new Thickness(-5, -2, -12, 0),
                HeightRequest = 19,
                WidthRequest = 19
            };
            translateIcon.SetValue(Image.SourceProperty, (ImageSource)"ic_translatable_bc_black");
            translateIcon.ThemeIsApplied = false;
            translateStack.Children.Add(translateIcon);
            headerStack.Children.Add(translateStack);

            contentGrid.Children.Add(headerStack);

            // Title, original or translated
            var titleLabel = new Label
            {
                TextColor = blackColor,
                Margin = new Thickness(0, 0, 0, 20),
                MaxLines = 2,
                LineHeight = 1.19,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(titleLabel, 1);
            titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedTitle", converter: nullOrEmptyBooleanConverter, converterParameter: "false"));
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMedium");
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            contentGrid.Children.Add(titleLabel);

            var translatedTitleLabel = new Label
            {
                TextColor = blackColor,
                Margin = new Thickness(0, 0, 0, 20),
                MaxLines = 2,
                LineHeight = 1.19,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(translatedTitleLabel, 1);
            translatedTitleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedTitle", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            translatedTitleLabel.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            translatedTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMedium");
            translatedTitleLabel.SetBinding(Label.TextProperty, new Binding("TranslatedTitle"));
            contentGrid.Children.Add(translatedTitleLabel);

            // Footer: counters and official response badge
            var footerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(footerGrid, 2);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var countersGrid = new Grid
            {
                Margin = new Thickness(0, 0, 10, 2),
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(countersGrid, 0);
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var observationImage = new FFImageLoading.Forms.CachedImage
            {
                Margin = new Thickness(0, 2, 0, 0),
                VerticalOptions = LayoutOptions.End,
                Source = "ic_observation_bc_black",
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(observationImage, 0);
            countersGrid.Children.Add(observationImage);

            var observationsCountLabel = new Label
            {
                Margin = new Thickness(4, 4, 0, 0),
                LineHeight = 0.85,
                TextColor = blackColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(observationsCountLabel, 1);
            observationsCountLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            observationsCountLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            observationsCountLabel.SetBinding(Label.TextProperty, new Binding("GroupTag.ObservationsCount"));
            countersGrid.Children.Add(observationsCountLabel);

            var ideaImage = new FFImageLoading.Forms.CachedImage
            {
                Margin = new Thickness(8, 0, 0, 0),
                Source = "ic_idea_bc_black",
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(ideaImage, 2);
            countersGrid.Children.Add(ideaImage);

            var ideasCountLabel = new Label
            {
                TextColor = blackColor,
                Margin = new Thickness(4, 4, 0, 0),
                LineHeight = 0.85,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(ideasCountLabel, 3);
            ideasCountLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            ideasCountLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            ideasCountLabel.SetBinding(Label.TextProperty, new Binding("GroupTag.IdeasCount"));
            countersGrid.Children.Add(ideasCountLabel);

            footerGrid.Children.Add(countersGrid);

            var responseFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                CornerRadius = 0,
                HasShadow = false,
                BorderColor = blackColor,
                BackgroundColor = Color.Transparent,
                HeightRequest = 20,
                Padding = new Thickness(6, 0, 6, 0)
            };
            Grid.SetColumn(responseFrame, 1);
            responseFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasResponse"));

            var responseLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = blackColor,
                LineHeight = 1.14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            var officialResponseText = new TranslateExtension { Text = "bc_official_response" }.ProvideValue(null);
            responseLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: officialResponseText));
            responseLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            responseLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            responseFrame.Content = responseLabel;
            footerGrid.Children.Add(responseFrame);

            contentGrid.Children.Add(footerGrid);

            FrameViewXaml.Content = contentGrid;
            Children.Add(FrameViewXaml);
        }
    }
}
