/*
 * Builds in code a popup for entering a new subcategory description bound to a SuggestionItem,
 * with a header and close button, explanatory texts, an editor with a character counter, and
 * cancel and save buttons. The constructor calls InitializeComponent first because that method
 * creates the controls the constructor then configures. Each text change rechecks the length, so
 * the save button, which runs the bound SendNewCategoryCommand, is enabled only at or above the
 * minimum length.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Dto;
using Brarovo.Solrivik.BoostTheChange.Service.Json;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Helpers;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCNewSubcategoryPopupPage : PopupPage, IClosable
    {
        private ImageButton CloseButton;
        private SolrivikPlaceholderEditor Placeholder;
        private Label NumberCharsLabel;
        private InetButton CancelButton;
        private InetButton ActionButton;

        public BCNewSubcategoryPopupPage(SuggestionItem suggestionItem, IClosable popupController)
        {
            InitializeComponent();

            BindingContext = suggestionItem;

            CloseButton.SetVisible(true, BlocUtils.SetColorCloseButton(ColorClose.Gray));

            Placeholder.HasBorder = false;
            Placeholder.InitUi(suggestionItem.FontSize, suggestionItem.FontType, suggestionItem.TextColor, suggestionItem.BackgroundColor, suggestionItem.MaxCharacters, LocConsts.MinNewCategoryDescrChars);

            Placeholder.SetDynamicResource(VisualElement.HeightRequestProperty, new OnIdiomValue() { Phone = 80, Tablet = 90 }.GetValueForCurrentIdiom()); ;
            
            this.popupController = popupController;
            // Runs once before any typing, so an empty or short starting text leaves saving
            // disabled.
            EnableDisableActionButton();
        }

        private void InitializeComponent()
        {
            var nullOrEmptyBooleanConverter = new NullOrEmptyBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();
            Resources = new ResourceDictionary
            {
                { "NullOrEmptyBooleanConverter", nullOrEmptyBooleanConverter },
                { "UpperCaseConverter", upperCaseConverter },
                { "InverseBooleanConverter", inverseBooleanConverter }
            };

            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = GetResourceColor("TransparentBoostTheChange");
            Padding = new Thickness(0, -12, 0, 0);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 0.7,
                DurationIn = 700,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn
            };

            var frame = new Frame
            {
                CornerRadius = 1f,
                WidthRequest = 335,
                BorderColor = GetResourceColor("ColorWhiteBoostTheChange"),
                BackgroundColor = GetResourceColor("ColorBlackBoostTheChange"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                HasShadow = false
            };

            var mainLayout = new StackLayout
            {
                IsClippedToBounds = true,
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };

            var headerLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };

            var titleLabel = new InetLabel
            {
                TextColor = GetResourceColor("ColorWhiteBoostTheChange"),
                Margin = new Thickness(32, 20, 16, 0),
                LineHeight = 1.16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("bc_new_category")));
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            titleLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
            headerLayout.Children.Add(titleLabel);

            CloseButton = new ImageButton
            {
                Margin = new Thickness(0, 16, 16, 0),
                BackgroundColor = GetResourceColor("ColorBlackBoostTheChange"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 17,
                WidthRequest = 17,
                Source = "ic_close_bc_white"
            };
            headerLayout.Children.Add(CloseButton);
            mainLayout.Children.Add(headerLayout);

            var upperTextLabel = new InetLabel
            {
                TextColor = GetResourceColor("ColorWhiteBoostTheChange"),
                Margin = new Thickness(16, 24, 20, 10),
                Text = (string)Translate("bc_new_category_upper_text"),
                LineHeight = 1.25,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            upperTextLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            upperTextLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            mainLayout.Children.Add(upperTextLabel);

            var editorGrid = new Grid();
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    editorGrid.Margin = new Thickness(13, 4, 13, 3);
                    break;
                case Device.Android:
                    editorGrid.Margin = new Thickness(16, 18, 16, 10);
                    break;
            }

            Placeholder = new SolrivikPlaceholderEditor
            {
                BackgroundColor = GetResourceColor("ColorBlackBoostTheChange"),
                TextColor = GetResourceColor("ColorWhiteBoostTheChange"),
                PlaceholderColor = GetResourceColor("ColorPlaceHolderBoost"),
                MaxLength = 50,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Placeholder.SetValue(PlaceholderEditor.CornerRadiusProperty, 0);
            Placeholder.SetBinding(Editor.TextProperty, "SuggestionItem.Suggestion");
            Placeholder.SetBinding(Editor.PlaceholderProperty, new Binding("SuggestionItem.PlaceHolderText", converter: upperCaseConverter));
            Placeholder.SetDynamicResource(Editor.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            Placeholder.SetDynamicResource(Editor.FontSizeProperty, "11HelveticaSize");
            Placeholder.TextChanged += PlaceholderEditor_TextChanged;
            editorGrid.Children.Add(Placeholder);
            mainLayout.Children.Add(editorGrid);

            var separator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(16, 0, 16, 0),
                BackgroundColor = GetResourceColor("ColorWhiteBoostTheChange")
            };
            mainLayout.Children.Add(separator);

            NumberCharsLabel = new Label
            {
                TextColor = GetResourceColor("ColorPlaceHolderBoost"),
                Margin = new Thickness(20, 8, 15, 0),
                LineHeight = 0.96,
                HorizontalTextAlignment = TextAlignment.End
            };
            NumberCharsLabel.SetDynamicResource(Label.FontSizeProperty, "12MonumentGroteskSize");
            NumberCharsLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMedium");
            NumberCharsLabel.SetBinding(Label.TextProperty, "DescriptionChars");
            mainLayout.Children.Add(NumberCharsLabel);

            var bottomTextLabel = new InetLabel
            {
                TextColor = GetResourceColor("ColorWhiteBoostTheChange"),
                Margin = new Thickness(16, 21, 16, 32),
                Text = (string)Translate("bc_new_category_bottom_text"),
                LineHeight = 1.25,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            bottomTextLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            bottomTextLabel.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
            mainLayout.Children.Add(bottomTextLabel);

            var buttonsGrid = new Grid
            {
                HeightRequest = 40,
                ColumnSpacing = 0
            };

            CancelButton = new InetButton
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BorderColor = GetResourceColor("ColorWhiteBoostTheChange"),
                TextColor = GetResourceColor("ColorWhiteBoostTheChange"),
                BackgroundColor = GetResourceColor("ColorBlackBoostTheChange"),
                CornerRadius = 0
            };
            Grid.SetColumn(CancelButton, 0);
            CancelButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("cancel")));
            CancelButton.SetDynamicResource(Button.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            CancelButton.SetDynamicResource(Button.FontSizeProperty, "11HelveticaSize");
            buttonsGrid.Children.Add(CancelButton);

            ActionButton = new InetButton
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BorderColor = GetResourceColor("ColorWhiteBoostTheChange"),
                TextColor = GetResourceColor("ColorWhiteBoostTheChange"),
                BackgroundColor = GetResourceColor("ColorBlackBoostTheChange"),
                CornerRadius = 0
            };
            Grid.SetColumn(ActionButton, 1);
            ActionButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: Translate("save")));
            ActionButton.SetBinding(Button.CommandProperty, "SendNewCategoryCommand");
            ActionButton.SetDynamicResource(Button.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            ActionButton.SetDynamicResource(Button.FontSizeProperty, "11HelveticaSize");
            buttonsGrid.Children.Add(ActionButton);
            mainLayout.Children.Add(buttonsGrid);

            frame.Content = mainLayout;
            Content = frame;
        }

        private static Color GetResourceColor(string key)
        {
            // A missing key or a non-Color value throws instead of falling back to a default.
            return (Color)Application.Current.Resources[key];
        }

        private static object Translate(string key)
        {
            // Resolves localized text outside XAML by calling ProvideValue with a null service
            // provider.
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private void PlaceholderEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            EnableDisableActionButton();
        }

        private void EnableDisableActionButton()
        {
            // Null text counts as length 0. With a minimum of 10, for example, 9 characters
            // disable the button and 10 enable it.
            ActionButton.IsEnabled = (Placeholder.Text?.Length ?? 0) >= LocConsts.MinNewCategoryDescrChars;
        }
    }
}
