/*
 * Builds in code the visual tree of an observation card with a radio-style selection. An outer
 * frame shows only when HasGroup is true. A bordered card holds a thumbnail, a header row with the
 * subcategory tag, a translate icon and the selection circles, then the description and a footer
 * with counters, an official-response tag and a see-more link. Border colours bind to CategoryItem
 * on the view itself, while other bindings resolve against the BindingContext. Taps go to
 * TranslateObservation, RadioButton_Tapped and ViewMore_Tapped.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    public partial class BCObservationRadioView : BCObservationBaseView
	{
        private BCObservationRadioView thisBCObservationRadioView;
        private Frame MultiFrameViewXaml;
        private Frame FrameViewXaml;
        /// <summary>
        /// Thumbnail in column 0, spanning all three rows, so the header, description and footer
        /// stack to its right.
        /// </summary>
        private FFImageLoading.Forms.CachedImage SelectedImage;
        private Frame ButtonFrame;
        private Label SubCategoryLabel;

        private void InitializeComponent()
        {
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();

            Resources = new ResourceDictionary();
            Resources.Add("NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter);
            Resources.Add("UpperCaseConverter", upperCaseConverter);
            Resources.Add("InverseBooleanConverter", inverseBooleanConverter);

            var whiteColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];

            thisBCObservationRadioView = this;
            Margin = new Thickness(0, -9, 0, 2);
            ColumnSpacing = 0;
            RowSpacing = 0;
            HeightRequest = 177;
            CompressedLayout.SetIsHeadless(this, true);

            MultiFrameViewXaml = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                Margin = new Thickness(24, 24, 16, 0)
            };
            MultiFrameViewXaml.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));
            MultiFrameViewXaml.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasGroup"));
            MultiFrameViewXaml.SetBinding(VisualElement.BackgroundColorProperty, new Binding("CategoryItem.BackgroundColor", source: this));
            Children.Add(MultiFrameViewXaml);

            FrameViewXaml = new Frame
            {
                Padding = new Thickness(14),
                CornerRadius = 0,
                HasShadow = false,
                Margin = new Thickness(20, 20, 20, 5)
            };
            FrameViewXaml.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));
            FrameViewXaml.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackgroundColor"));

            var mainGrid = new Grid { RowSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            SelectedImage = new CachedImage
            {
                WidthRequest = 88,
                HeightRequest = 125,
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.AspectFill,
                ErrorPlaceholder = "transparent_pixel.png",
                LoadingPlaceholder = "transparent_pixel.png"
            };
            Grid.SetRow(SelectedImage, 0);
            Grid.SetColumn(SelectedImage, 0);
            Grid.SetRowSpan(SelectedImage, 3);
            SelectedImage.SetBinding(CachedImage.SourceProperty, new Binding("ImageThumbnail"));
            mainGrid.Children.Add(SelectedImage);

            var headerGrid = new Grid { ColumnSpacing = 0 };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            ButtonFrame = new Frame
            {
                CornerRadius = 0,
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(8, 4, 0, 8),
                Padding = new Thickness(6, 0, 6, 0)
            };
            Grid.SetRow(ButtonFrame, 0);
            Grid.SetColumn(ButtonFrame, 0);
            ButtonFrame.SetBinding(Frame.BorderColorProperty, new Binding("CategoryItem.Color", source: this));

            SubCategoryLabel = new Label
            {
                MaxLines = 1,
                TextColor = whiteColor,
                LineBreakMode = LineBreakMode.TailTruncation,
                LineHeight = 1.14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            SubCategoryLabel.SetBinding(Label.TextProperty, new Binding("SubCategoryItem.Name", converter: upperCaseConverter));
            SubCategoryLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            SubCategoryLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            ButtonFrame.Content = SubCategoryLabel;
            headerGrid.Children.Add(ButtonFrame);

            var translateGrid = new Grid { Padding = new Thickness(10, 2, 0, 0) };
            translateGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Translatable"));
            Grid.SetRow(translateGrid, 0);
            Grid.SetColumn(translateGrid, 1);
            var translateTap = new TapGestureRecognizer();
            translateTap.Tapped += TranslateObservation;
            translateGrid.GestureRecognizers.Add(translateTap);
            var translateIcon = new InetIcon
            {
                Source = "ic_translatable_bc_white",
                HeightRequest = 19,
                WidthRequest = 19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                ThemeIsApplied = false
            };
            translateGrid.Children.Add(translateIcon);
            headerGrid.Children.Add(translateGrid);

            var unselectedImage = new CachedImage
            {
                WidthRequest = 24,
                HeightRequest = 24,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(3, 0, 0, 0),
                Source = "ic_circle_bc_white",
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(unselectedImage, 0);
            Grid.SetColumn(unselectedImage, 2);
            unselectedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected", converter: inverseBooleanConverter));
            var unselectedTap = new TapGestureRecognizer();
            unselectedTap.Tapped += RadioButton_Tapped;
            unselectedImage.GestureRecognizers.Add(unselectedTap);
            headerGrid.Children.Add(unselectedImage);

            var selectedRadioImage = new CachedImage
            {
                WidthRequest = 24,
                HeightRequest = 24,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(3, 0, 0, 0),
                Source = "ic_circle_filled_bc_white",
                Aspect = Aspect.AspectFit
            };
            Grid.SetRow(selectedRadioImage, 0);
            Grid.SetColumn(selectedRadioImage, 2);
            selectedRadioImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
            var selectedTap = new TapGestureRecognizer();
            selectedTap.Tapped += RadioButton_Tapped;
            selectedRadioImage.GestureRecognizers.Add(selectedTap);
            headerGrid.Children.Add(selectedRadioImage);

            mainGrid.Children.Add(headerGrid);

            var descriptionLabel = CreateDescriptionLabel(whiteColor);
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription", converter: nullOrEmptyBooleanConverter, converterParameter: "false"));
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            mainGrid.Children.Add(descriptionLabel);

            var translatedDescriptionLabel = CreateDescriptionLabel(whiteColor);
            translatedDescriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            translatedDescriptionLabel.SetBinding(Label.TextProperty, new Binding("TranslatedDescription"));
            mainGrid.Children.Add(translatedDescriptionLabel);

            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 2);
            Grid.SetColumn(footerGrid, 1);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var countersGrid = new Grid
            {
                Margin = new Thickness(8, 0, 5, 0),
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

            var observationsImage = new CachedImage
            {
                Margin = new Thickness(0, 2, 0, 0),
                VerticalOptions = LayoutOptions.End,
                Source = "ic_observation_bc_white",
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(observationsImage, 0);
            countersGrid.Children.Add(observationsImage);

            var observationsCountLabel = CreateCounterLabel(whiteColor);
            Grid.SetColumn(observationsCountLabel, 1);
            observationsCountLabel.SetBinding(Label.TextProperty, new Binding("GroupTag.ObservationsCount"));
            countersGrid.Children.Add(observationsCountLabel);

            var ideasImage = new CachedImage
            {
                Margin = new Thickness(8, 0, 0, 0),
                Source = "ic_idea_bc_white",
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(ideasImage, 2);
            countersGrid.Children.Add(ideasImage);

            var ideasCountLabel = CreateCounterLabel(whiteColor);
            Grid.SetColumn(ideasCountLabel, 3);
            ideasCountLabel.SetBinding(Label.TextProperty, new Binding("GroupTag.IdeasCount"));
            countersGrid.Children.Add(ideasCountLabel);

            footerGrid.Children.Add(countersGrid);

            var responseFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                CornerRadius = 0,
                HasShadow = false,
                BorderColor = whiteColor,
                BackgroundColor = Color.Transparent,
                HeightRequest = 20,
                Margin = new Thickness(0, 6, 0, -2),
                Padding = new Thickness(6, 0, 6, 0)
            };
            Grid.SetColumn(responseFrame, 1);
            responseFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasResponse"));

            var officialResponseText = ((IMarkupExtension)new TranslateExtension { Text = "bc_official_response_cut" }).ProvideValue(null);
            var responseLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = whiteColor,
                LineHeight = 1.14,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            responseLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: officialResponseText));
            responseLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            responseLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            responseFrame.Content = responseLabel;
            footerGrid.Children.Add(responseFrame);

            var seeMoreGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetColumn(seeMoreGrid, 2);
            seeMoreGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            seeMoreGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            seeMoreGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var seeMoreTap = new TapGestureRecognizer();
            seeMoreTap.Tapped += ViewMore_Tapped;
            seeMoreGrid.GestureRecognizers.Add(seeMoreTap);

            var seeMoreText = ((IMarkupExtension)new TranslateExtension { Text = "see_more" }).ProvideValue(null);
            var seeMoreLabel = new Label
            {
                TextColor = whiteColor,
                Margin = new Thickness(2, 0, 2, 2),
                LineHeight = 1.11,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(seeMoreLabel, 1);
            seeMoreLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
            seeMoreLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            seeMoreLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: seeMoreText));
            seeMoreGrid.Children.Add(seeMoreLabel);

            var seeMoreImage = new CachedImage
            {
                Source = "ic_arrow_right_up_bc_white",
                VerticalOptions = LayoutOptions.End,
                HeightRequest = 16,
                WidthRequest = 16
            };
            Grid.SetColumn(seeMoreImage, 2);
            seeMoreGrid.Children.Add(seeMoreImage);

            footerGrid.Children.Add(seeMoreGrid);
            mainGrid.Children.Add(footerGrid);

            FrameViewXaml.Content = mainGrid;
            Children.Add(FrameViewXaml);
        }

        /// <summary>
        /// Every label built here lands in row 1, column 1, so the original and translated
        /// descriptions overlap, and their IsVisible bindings pick which one shows.
        /// </summary>
        private static Label CreateDescriptionLabel(Color textColor)
        {
            var label = new Label
            {
                HeightRequest = 62,
                TextColor = textColor,
                Margin = new Thickness(8, 0, 0, 0),
                MaxLines = 3,
                LineBreakMode = LineBreakMode.TailTruncation,
                LineHeight = 1.21,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, 1);
            label.SetDynamicResource(Label.FontSizeProperty, "12HelveticaSize");
            label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            return label;
        }

        /// <summary>
        /// Sets no grid column; each caller places the label beside its icon.
        /// </summary>
        private static Label CreateCounterLabel(Color textColor)
        {
            var label = new Label
            {
                TextColor = textColor,
                Margin = new Thickness(4, 4, 0, 0),
                LineHeight = 0.85,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            label.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            return label;
        }
	}
}
