/*
 * Builds this view's visual tree in code as an observation summary card. A bordered back frame
 * sits behind a front frame with offset margins, giving a stacked look. The front frame holds a
 * three-row grid with a header of star and badges, translate and radio icons, a title, counters, a
 * response badge and a see-more link. Card colours bind to CategoryItem on the view itself. Every
 * other binding has no source, so it resolves against the BindingContext. Taps route to
 * TranslateObservationSummary, RadioButton_Tapped and ViewMore_Tapped.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.Services;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCObservationSummaryRadioView : BCObservationBaseView
    {
        /// <summary>
        /// Set to this view during InitializeComponent.
        /// </summary>
        private BCObservationSummaryRadioView thisBCObservationSummaryRadioView;
        /// <summary>
        /// Back frame of the stacked card, added to Children before FrameViewXaml so the front
        /// frame draws over it.
        /// </summary>
        private Frame MultiFrameViewXaml;
        private Frame FrameViewXaml;

        /// <summary>
        /// Looked up in Application.Current.Resources and cast to Color, so the entry must exist
        /// and hold a Color or InitializeComponent throws.
        /// </summary>
        private const string BlackColorKey = "ColorBlackBoostTheChange";

        private void InitializeComponent()
        {
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();

            var resources = new ResourceDictionary();
            resources.Add("NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter);
            resources.Add("UpperCaseConverter", upperCaseConverter);
            resources.Add("InverseBooleanConverter", inverseBooleanConverter);
            Resources = resources;

            var blackColor = (Color)Application.Current.Resources[BlackColorKey];

            thisBCObservationSummaryRadioView = this;
            Margin = new Thickness(0, -9, 0, 2);
            SetValue(Grid.ColumnSpacingProperty, 0d);
            SetValue(Grid.RowSpacingProperty, 0d);
            CompressedLayout.SetIsHeadless(this, true);

            // Background frame giving the stacked-card effect
            MultiFrameViewXaml = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                Margin = new Thickness(24, 24, 16, 0)
            };
            MultiFrameViewXaml.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));
            MultiFrameViewXaml.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CategoryItem.BackgroundColor", source: this));
            Children.Add(MultiFrameViewXaml);

            FrameViewXaml = new Frame
            {
                Padding = new Thickness(14),
                HeightRequest = 122,
                CornerRadius = 0,
                HasShadow = false,
                Margin = new Thickness(20, 20, 20, 5)
            };
            FrameViewXaml.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));
            FrameViewXaml.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CategoryItem.BackgroundColorSummary", source: this));

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Header: star, category and subcategory badges
            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                FlowDirection = FlowDirection.LeftToRight,
                Spacing = 4
            };
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);
            Grid.SetColumnSpan(headerStack, 2);

            var starIcon = new InetIcon
            {
                Margin = new Thickness(0, 3, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                WidthRequest = 20
            };
            starIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasStar"));
            starIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_star_filled_bc_black"));
            starIcon.ThemeIsApplied = false;
            headerStack.Children.Add(starIcon);

            headerStack.Children.Add(CreateBadge(blackColor, upperCaseConverter, "SelectedCategory.Title", new Thickness(0, 4, 0, 8)));
            headerStack.Children.Add(CreateBadge(blackColor, upperCaseConverter, "SubCategoryItem.Name", new Thickness(0, 4, 0, 0)));
            mainGrid.Children.Add(headerStack);

            // Actions: translate and radio selector
            var actionsGrid = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(actionsGrid, 0);
            Grid.SetColumn(actionsGrid, 2);
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var translateGrid = new Grid
            {
                Padding = new Thickness(0, 2, 3, 0)
            };
            Grid.SetColumn(translateGrid, 0);
            translateGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Translatable"));
            var translateTap = new TapGestureRecognizer();
            translateTap.Tapped += TranslateObservationSummary;
            translateGrid.GestureRecognizers.Add(translateTap);

            var translateIcon = new InetIcon
            {
                HeightRequest = 19,
                WidthRequest = 19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            translateIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_translatable_bc_black"));
            translateIcon.ThemeIsApplied = false;
            translateGrid.Children.Add(translateIcon);
            actionsGrid.Children.Add(translateGrid);

            var uncheckedImage = CreateRadioImage("ic_circle_bc_black");
            uncheckedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected", converter: inverseBooleanConverter));
            actionsGrid.Children.Add(uncheckedImage);

            var checkedImage = CreateRadioImage("ic_circle_filled_bc_black");
            checkedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
            actionsGrid.Children.Add(checkedImage);
            mainGrid.Children.Add(actionsGrid);

            // Title, original or translated
            mainGrid.Children.Add(CreateTitleLabel(blackColor, nullOrEmptyBooleanConverter, "false", "Title"));
            mainGrid.Children.Add(CreateTitleLabel(blackColor, nullOrEmptyBooleanConverter, "true", "TranslatedTitle"));

            // Counters of observations and ideas
            var countersGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Margin = new Thickness(0, 0, 10, 0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(countersGrid, 2);
            Grid.SetColumn(countersGrid, 0);
            for (int i = 0; i < 4; i++)
            {
                countersGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            var observationImage = new CachedImage
            {
                Margin = new Thickness(0, 2, 0, 0),
                VerticalOptions = LayoutOptions.End,
                Source = ImageSource.FromFile("ic_observation_bc_black"),
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(observationImage, 0);
            countersGrid.Children.Add(observationImage);

            var observationsLabel = CreateCounterLabel(blackColor, "GroupTag.ObservationsCount");
            Grid.SetColumn(observationsLabel, 1);
            countersGrid.Children.Add(observationsLabel);

            var ideaImage = new CachedImage
            {
                Margin = new Thickness(8, 0, 0, 0),
                Source = ImageSource.FromFile("ic_idea_bc_black"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(ideaImage, 2);
            countersGrid.Children.Add(ideaImage);

            var ideasLabel = CreateCounterLabel(blackColor, "GroupTag.IdeasCount");
            Grid.SetColumn(ideasLabel, 3);
            countersGrid.Children.Add(ideasLabel);
            mainGrid.Children.Add(countersGrid);

            // Official response badge
            var responseFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                CornerRadius = 0,
                HasShadow = false,
                BorderColor = blackColor,
                BackgroundColor = Color.Transparent,
                HeightRequest = 20,
                Margin = new Thickness(0, 6, 0, -2),
                Padding = new Thickness(6, 0, 6, 0)
            };
            responseFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasResponse"));
            Grid.SetRow(responseFrame, 2);
            Grid.SetColumn(responseFrame, 1);

            var responseLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = blackColor,
                LineHeight = 1.14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            responseLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter,
                converterParameter: new TranslateExtension { Text = "bc_official_response" }.ProvideValue(null)));
            responseLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            responseLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            responseFrame.Content = responseLabel;
            mainGrid.Children.Add(responseFrame);

            // See more
            var seeMoreGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(8, 0, 0, -4),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(seeMoreGrid, 2);
            Grid.SetColumn(seeMoreGrid, 2);
            seeMoreGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            seeMoreGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var seeMoreTap = new TapGestureRecognizer();
            seeMoreTap.Tapped += ViewMore_Tapped;
            seeMoreGrid.GestureRecognizers.Add(seeMoreTap);

            var seeMoreLabel = new Label
            {
                TextColor = blackColor,
                Margin = new Thickness(0, 1, 2, 0),
                LineHeight = 1.11
            };
            Grid.SetColumn(seeMoreLabel, 0);
            seeMoreLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
            seeMoreLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            seeMoreLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter,
                converterParameter: new TranslateExtension { Text = "see_more" }.ProvideValue(null)));
            seeMoreGrid.Children.Add(seeMoreLabel);

            var arrowImage = new CachedImage
            {
                Margin = new Thickness(0, 0, 0, 3),
                Source = ImageSource.FromFile("ic_arrow_right_up_bc_black"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(arrowImage, 2);
            seeMoreGrid.Children.Add(arrowImage);
            mainGrid.Children.Add(seeMoreGrid);

            FrameViewXaml.Content = mainGrid;
            Children.Add(FrameViewXaml);
        }

        /// <summary>
        /// Builds an outlined, transparent, single-line badge whose text is the bound path shown
        /// upper-cased.
        /// </summary>
        private static Frame CreateBadge(Color blackColor, IValueConverter upperCaseConverter, string textPath, Thickness margin)
        {
            var frame = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                BorderColor = blackColor,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                Margin = margin,
                Padding = new Thickness(6, 0, 6, 0)
            };

            var label = new Label
            {
                MaxLines = 1,
                TextColor = blackColor,
                LineBreakMode = LineBreakMode.TailTruncation,
                LineHeight = 1.14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            label.SetBinding(Label.TextProperty, new Binding(textPath, converter: upperCaseConverter));
            label.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");

            frame.Content = label;
            return frame;
        }

        /// <summary>
        /// Both radio images come from here and share the same cell and tap handler, so the
        /// Selected binding decides which one is visible.
        /// </summary>
        private CachedImage CreateRadioImage(string source)
        {
            var image = new CachedImage
            {
                WidthRequest = 24,
                HeightRequest = 24,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = ImageSource.FromFile(source),
                Aspect = Aspect.AspectFit
            };
            // Column 1 of actionsGrid; column 0 holds the translate icon.
            Grid.SetColumn(image, 1);

            var tap = new TapGestureRecognizer();
            tap.Tapped += RadioButton_Tapped;
            image.GestureRecognizers.Add(tap);
            return image;
        }

        private static Label CreateTitleLabel(Color blackColor, IValueConverter nullOrEmptyBooleanConverter, string visibilityParameter, string textPath)
        {
            var label = new Label
            {
                TextColor = blackColor,
                Margin = new Thickness(0, 0, 0, 20),
                MaxLines = 2,
                LineHeight = 1.19,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start
            };
            // Both title labels bind visibility to TranslatedTitle through the same converter but
            // with opposite parameters ("false" for Title, "true" for TranslatedTitle), which is
            // how they trade places.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedTitle", converter: nullOrEmptyBooleanConverter, converterParameter: visibilityParameter));
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, 0);
            // Spans all three columns of the main grid, under the header and actions row.
            Grid.SetColumnSpan(label, 3);
            label.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMedium");
            label.SetBinding(Label.TextProperty, new Binding(textPath));
            return label;
        }

        /// <summary>
        /// Makes a small light label for a count, placed beside its icon in countersGrid.
        /// </summary>
        private static Label CreateCounterLabel(Color blackColor, string textPath)
        {
            var label = new Label
            {
                Margin = new Thickness(4, 4, 0, 0),
                LineHeight = 0.85,
                TextColor = blackColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            label.SetBinding(Label.TextProperty, new Binding(textPath));
            return label;
        }
    }
}
