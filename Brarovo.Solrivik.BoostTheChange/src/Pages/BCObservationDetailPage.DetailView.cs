/*
 * Builds the observation card shown on the detail page in code rather than XAML, and returns a
 * root grid that carries its own name scope. The root holds one black frame bordered in the
 * category color. That frame's single-cell grid stacks, in drawing order, a scrolling content
 * column, a gradient fade, a transparent overlay and a "see more" label. Colors and converters
 * come from FindTemplateResource, which checks the page resources before the application
 * resources. Nearly every value is a binding against whatever BindingContext the returned view
 * inherits; the options command is the exception and binds through the page itself.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using ScrollView = Xamarin.Forms.ScrollView;
namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCObservationDetailPage : BCObservationDetailPageXaml
    {
        private View CreateObservationDetailView()
        {
            var rootGrid = new Grid();
            var nameScope = new NameScope();
            // Giving the root its own name scope means the RegisterName calls for "Shadow" and
            // "Shadow2" further down land here, so FindByName on this root or its descendants can
            // reach those overlays.
            NameScope.SetNameScope(rootGrid, nameScope);

            // Unboxing a null result to Color throws, so both color keys must exist in the page or
            // application resources before this view is built.
            var blackColor = (Color)FindTemplateResource("ColorBlackBoostTheChange");
            var whiteColor = (Color)FindTemplateResource("ColorWhiteBoostTheChange");
            var upperCaseConverter = (IValueConverter)FindTemplateResource("UpperCaseConverter");
            var nullOrEmptyBooleanConverter = (IValueConverter)FindTemplateResource("NullOrEmptyBooleanConverter");

            var cardFrame = new Frame
            {
                Margin = new Thickness(16, 10, 16, 0),
                HasShadow = false,
                CornerRadius = 0f,
                BackgroundColor = blackColor,
                Padding = new Thickness(16, 2, 0, 2)
            };
            // Only the border follows the selected category's color; the fill stays the fixed
            // black resource.
            cardFrame.SetBinding(Frame.BorderColorProperty, "SelectedCategory.Color");

            var cardGrid = new Grid();

            var scrollView = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            // The card grid defines no rows or columns, so every child set to row 0 shares one
            // cell and overlaps the others. Later additions draw on top: scroll view, then fade,
            // then overlay, then the see-more label.
            Grid.SetRow(scrollView, 0);

            var contentStack = new StackLayout { Spacing = 0 };
            // Every time the content stack is measured, for example after the description text
            // changes, the page's StackLayoutSizeChanged handler runs.
            contentStack.SizeChanged += StackLayoutSizeChanged;

            // Header: category tag, translate button, category icon and options button
            var headerGrid = new Grid
            {
                Margin = new Thickness(0, 16, 16, 0),
                ColumnSpacing = 0
            };
            // The star column gives the category tag whatever width the three auto-sized icon
            // columns leave over. A long tag is then cut off by the label's tail truncation
            // instead of pushing the icons aside.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var subCategoryFrame = new Frame
            {
                CornerRadius = 0f,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 20,
                Padding = new Thickness(6, 0),
                BackgroundColor = blackColor,
                HasShadow = false,
                Margin = new Thickness(0, 0, 10, 0)
            };
            Grid.SetColumn(subCategoryFrame, 0);
            subCategoryFrame.SetBinding(Frame.BorderColorProperty, "SelectedCategory.Color");

            var subCategoryLabel = new InetLabel
            {
                HeightRequest = 12,
                TextColor = whiteColor,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            // The sub-category name passes through the upper-case converter on its way into the
            // tag.
            subCategoryLabel.SetBinding(Label.TextProperty, new Binding("SubCategoryItem.Name", converter: upperCaseConverter));
            subCategoryLabel.SetDynamicResource(Label.FontSizeProperty, "9HelveticaSize");
            subCategoryLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            subCategoryFrame.Content = subCategoryLabel;
            headerGrid.Children.Add(subCategoryFrame);

            var translateGrid = new Grid
            {
                Padding = new Thickness(0, 0, 5, 0)
            };
            // The translate button is shown only while the bound Translatable value is true.
            // Tapping it calls the page's TranslateObservationDescriptionTapped.
            translateGrid.SetBinding(VisualElement.IsVisibleProperty, "Translatable");
            Grid.SetColumn(translateGrid, 1);
            var translateTap = new TapGestureRecognizer();
            translateTap.Tapped += TranslateObservationDescriptionTapped;
            translateGrid.GestureRecognizers.Add(translateTap);
            var translateIcon = new InetIcon
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 19,
                WidthRequest = 19
            };
            translateIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_translatable_bc_white"));
            translateIcon.ThemeIsApplied = false;
            translateGrid.Children.Add(translateIcon);
            headerGrid.Children.Add(translateGrid);

            var categoryImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 20,
                WidthRequest = 20
            };
            Grid.SetColumn(categoryImage, 2);
            categoryImage.SetBinding(CachedImage.SourceProperty, "SelectedCategory.FilledImage");
            headerGrid.Children.Add(categoryImage);

            var optionsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 0, 5, 0),
                Margin = new Thickness(0, 0, -14, 0)
            };
            Grid.SetColumn(optionsGrid, 3);
            var optionsTap = new TapGestureRecognizer();
            // With the page itself as binding source, the command resolves against the page's
            // BindingContext rather than the card's. The "." parameter then hands the card's own
            // binding context to ShowPickerCommand.
            optionsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowPickerCommand", source: this));
            optionsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            optionsGrid.GestureRecognizers.Add(optionsTap);
            var optionsIcon = new InetIcon
            {
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 24,
                WidthRequest = 24
            };
            optionsIcon.ThemeIsApplied = false;
            // AuthorId decides whether the options icon is visible, and the converter is looked up
            // inline each time this view is built.
            optionsIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("AuthorId", converter: (IValueConverter)FindTemplateResource("AuthorVisibilityConverter")));
            optionsIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_bc_three_dots_bc_white"));
            optionsGrid.Children.Add(optionsIcon);
            headerGrid.Children.Add(optionsGrid);
            contentStack.Children.Add(headerGrid);

            // Title row
            var titleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 5, 16, 0)
            };
            var observationIcon = new InetIcon
            {
                HeightRequest = 20,
                WidthRequest = 20
            };
            observationIcon.SetValue(Image.SourceProperty, ImageSource.FromFile("ic_observation_small_circle_bc_white"));
            observationIcon.ThemeIsApplied = false;
            titleStack.Children.Add(observationIcon);
            var titleLabel = new InetLabel
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "bc_observation_detail_observation" }).ProvideValue(null),
                TextColor = whiteColor,
                LineHeight = 1.04
            };
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "18HelveticaSize");
            titleStack.Children.Add(titleLabel);
            contentStack.Children.Add(titleStack);

            var userLabel = new InetLabel
            {
                TextColor = whiteColor,
                LineHeight = 1.28,
                Margin = new Thickness(0, 6, 16, 0)
            };
            userLabel.SetBinding(Label.TextProperty, new Binding("User", converter: upperCaseConverter));
            userLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            userLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
            contentStack.Children.Add(userLabel);

            var thumbnailImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 187,
                Margin = new Thickness(0, 16, 16, 0)
            };
            thumbnailImage.SetBinding(CachedImage.SourceProperty, "ImageThumbnail");
            contentStack.Children.Add(thumbnailImage);

            var descriptionLabel = new InetLabel
            {
                TextColor = whiteColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = 1.25,
                Margin = new Thickness(0, 16, 16, 0)
            };
            // This label and the translated one both bind visibility to TranslatedDescription
            // through the same converter. Only the parameter differs ("false" here, "true" there),
            // so the converter decides which description shows.
            descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription", converter: nullOrEmptyBooleanConverter, converterParameter: "false"));
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            descriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            descriptionLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            contentStack.Children.Add(descriptionLabel);

            var translatedDescriptionLabel = new InetLabel
            {
                TextColor = whiteColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = 1.25,
                Margin = new Thickness(0, 16, 16, 0)
            };
            translatedDescriptionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("TranslatedDescription", converter: nullOrEmptyBooleanConverter, converterParameter: "true"));
            translatedDescriptionLabel.SetBinding(Label.TextProperty, "TranslatedDescription");
            translatedDescriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            translatedDescriptionLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            contentStack.Children.Add(translatedDescriptionLabel);

            scrollView.Content = contentStack;
            cardGrid.Children.Add(scrollView);

            // Fade-out at the bottom of the card
            var shadow = new ContentView
            {
                Margin = new Thickness(0, 80, 0, 0)
            };
            Grid.SetRow(shadow, 0);
            var shadowBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0.5, 0.8),
                EndPoint = new Point(0.5, 1)
            };
            shadowBrush.GradientStops.Add(new GradientStop { Color = (Color)FindTemplateResource("ColorBlackBoostTheChange00"), Offset = 0f });
            shadowBrush.GradientStops.Add(new GradientStop { Color = blackColor, Offset = 0.7f });
            shadowBrush.GradientStops.Add(new GradientStop { Color = blackColor, Offset = 1f });
            shadow.Background = shadowBrush;
            ((INameScope)nameScope).RegisterName("Shadow", shadow);
            shadow.StyleId = "Shadow";
            cardGrid.Children.Add(shadow);

            var shadow2 = new ContentView
            {
                HeightRequest = 80,
                Margin = new Thickness(0, 0, 80, 0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(shadow2, 0);
            ((INameScope)nameScope).RegisterName("Shadow2", shadow2);
            shadow2.StyleId = "Shadow2";
            cardGrid.Children.Add(shadow2);

            var seeMoreLabel = new InetLabel
            {
                Padding = new Thickness(0, 0, 0, 24),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = whiteColor
            };
            Grid.SetRow(seeMoreLabel, 0);
            seeMoreLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            seeMoreLabel.SetDynamicResource(Label.FontSizeProperty, "11HelveticaSize");
            var seeMoreTap = new TapGestureRecognizer();
            // Tapping the label calls the page's SeeMoreDescriptionClicked.
            seeMoreTap.Tapped += SeeMoreDescriptionClicked;
            seeMoreLabel.GestureRecognizers.Add(seeMoreTap);
            var seeMoreText = ((IMarkupExtension)new TranslateExtension { Text = "see_more" }).ProvideValue(null);
            var seeMoreSpan = new Span
            {
                TextDecorations = TextDecorations.Underline
            };
            // The span binds to its whole binding context. The localized "see_more" text reaches
            // UpperCaseConverter only as the converter parameter, so the displayed text depends on
            // how that converter uses the parameter.
            seeMoreSpan.SetBinding(Span.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: seeMoreText));
            var seeMoreFormattedText = new FormattedString();
            seeMoreFormattedText.Spans.Add(seeMoreSpan);
            seeMoreLabel.FormattedText = seeMoreFormattedText;
            cardGrid.Children.Add(seeMoreLabel);

            cardFrame.Content = cardGrid;
            rootGrid.Children.Add(cardFrame);
            // Callers receive the root grid rather than the frame, because the name scope holding
            // the overlay names is attached to the root.
            return rootGrid;
        }

        private object FindTemplateResource(string key)
        {
            // Page-level resources are searched first, so a page entry overrides an application
            // entry with the same key. When neither dictionary has the key, the method returns
            // null instead of throwing, which leaves the failure to the caller's cast.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
