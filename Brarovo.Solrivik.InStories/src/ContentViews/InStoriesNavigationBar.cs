/*
 * Lays out a bar of one 40-unit row and five columns: a left icon, a title shown either centered
 * or large and left-aligned depending on IsLeftTitleVisible, publish or apply buttons, up to three
 * right icons, and a spinner shown while RightIconAction equals Loading.
 */
namespace Brarovo.Solrivik.InStories.ContentViews {
    using Brarovo.Solrivik.Comun.Controls;
    using Brarovo.Solrivik.Comun.Converter;
    using Brarovo.Solrivik.Comun.Effects;
    using Brarovo.Solrivik.Comun.Localization;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class InStoriesNavigationBar : Grid {

        /// <summary>
        /// Builds the bar in code; each named child is registered in the name scope so lookups by
        /// name work, and every view binds to the inherited view model.
        /// </summary>
        private void InitializeComponent() {
            var inverseBooleanConverter = new InverseBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();

            GridNavigationBar = new Grid();
            LeftIconContent = new Grid();
            LeftIcon = new InetIcon();
            var titleLayout = new RelativeLayout();
            TitleLabel = new InStoriesLabel();
            LeftTitleLabel = new InetLabel();
            RightButtonContentPublish = new ContentView();
            RightButtonPublish = new InStoriesButton();
            RightButtonContentApply = new ContentView();
            RightButtonApply = new InStoriesButton();
            RightTertiaryIconContent = new ContentView();
            RightTertiaryIcon = new InetIcon();
            RightSecondaryIconContent = new ContentView();
            var rightSecondaryIconGrid = new Grid();
            RightSecondaryIcon = new InetIcon();
            InBoxNotification = new BoxView();
            RightIconContent = new ContentView();
            RightIcon = new InetIcon();
            RightActivityIndicator = new ActivityIndicator();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "GridNavigationBar", GridNavigationBar);
            RegisterName(nameScope, "LeftIconContent", LeftIconContent);
            RegisterName(nameScope, "LeftIcon", LeftIcon);
            RegisterName(nameScope, "TitleLabel", TitleLabel);
            RegisterName(nameScope, "LeftTitleLabel", LeftTitleLabel);
            RegisterName(nameScope, "RightButtonContentPublish", RightButtonContentPublish);
            RegisterName(nameScope, "RightButtonPublish", RightButtonPublish);
            RegisterName(nameScope, "RightButtonContentApply", RightButtonContentApply);
            RegisterName(nameScope, "RightButtonApply", RightButtonApply);
            RegisterName(nameScope, "RightTertiaryIconContent", RightTertiaryIconContent);
            RegisterName(nameScope, "RightTertiaryIcon", RightTertiaryIcon);
            RegisterName(nameScope, "RightSecondaryIconContent", RightSecondaryIconContent);
            RegisterName(nameScope, "RightSecondaryIcon", RightSecondaryIcon);
            RegisterName(nameScope, "InBoxNotification", InBoxNotification);
            RegisterName(nameScope, "RightIconContent", RightIconContent);
            RegisterName(nameScope, "RightIcon", RightIcon);
            RegisterName(nameScope, "RightActivityIndicator", RightActivityIndicator);

            this.Resources = new ResourceDictionary();
            this.Resources.Add("InverseBooleanConverter", inverseBooleanConverter);
            this.Resources.Add("UpperCaseConverter", upperCaseConverter);
            this.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");

            GridNavigationBar.Margin = new Thickness(24, 15, 24, 0);
            GridNavigationBar.SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            GridNavigationBar.VerticalOptions = LayoutOptions.FillAndExpand;
            GridNavigationBar.ColumnSpacing = 0;
            GridNavigationBar.Effects.Add(new SafeAreaPaddingEffect { SafeAreaOptions = SafeAreaOptions.SafeArea });
            GridNavigationBar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            GridNavigationBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            GridNavigationBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            GridNavigationBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            GridNavigationBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });
            GridNavigationBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42) });

            Grid.SetColumn(LeftIconContent, 0);
            LeftIconContent.HorizontalOptions = LayoutOptions.Start;
            LeftIconContent.VerticalOptions = LayoutOptions.Center;
            LeftIconContent.Padding = new Thickness(0, 0, 10, 0);
            LeftIconContent.SetBinding(VisualElement.IsVisibleProperty, "HasLeftIcon");
            var leftIconTap = new TapGestureRecognizer();
            leftIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "LeftIconCommand");
            leftIconTap.Tapped += OnLeftIconTap;
            LeftIconContent.GestureRecognizers.Add(leftIconTap);
            LeftIcon.Style = FindIconStyle();
            LeftIcon.HorizontalOptions = LayoutOptions.Start;
            LeftIcon.VerticalOptions = LayoutOptions.Center;
            LeftIcon.SetBinding(Image.SourceProperty, "LeftIconImage");
            LeftIcon.SetBinding(VisualElement.IsVisibleProperty, "HasLeftIcon");
            LeftIconContent.Children.Add(LeftIcon);
            GridNavigationBar.Children.Add(LeftIconContent);

            Grid.SetColumn(titleLayout, 0);
            Grid.SetColumnSpan(titleLayout, 5);
            titleLayout.HorizontalOptions = LayoutOptions.Center;
            titleLayout.VerticalOptions = LayoutOptions.Center;
            titleLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLeftTitleVisible", converter: inverseBooleanConverter);
            TitleLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            TitleLabel.SetBinding(Label.TextProperty, "Title", BindingMode.OneWay);
            TitleLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
            TitleLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskMedium");
            TitleLabel.VerticalOptions = LayoutOptions.Center;
            TitleLabel.HorizontalOptions = LayoutOptions.Center;
            ((Layout<View>)titleLayout).Children.Add(TitleLabel);
            GridNavigationBar.Children.Add(titleLayout);

            Grid.SetColumn(LeftTitleLabel, 0);
            Grid.SetColumnSpan(LeftTitleLabel, 2);
            LeftTitleLabel.InputTransparent = true;
            LeftTitleLabel.Margin = new Thickness(0);
            LeftTitleLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLeftTitleVisible");
            LeftTitleLabel.SetBinding(Label.TextProperty, "Title", BindingMode.OneWay);
            LeftTitleLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskBold");
            LeftTitleLabel.SetDynamicResource(Label.FontSizeProperty, "40MonumentGroteskSize");
            LeftTitleLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            LeftTitleLabel.VerticalTextAlignment = TextAlignment.End;
            LeftTitleLabel.VerticalOptions = LayoutOptions.End;
            LeftTitleLabel.HorizontalOptions = LayoutOptions.Start;
            LeftTitleLabel.CharacterSpacing = Device.RuntimePlatform == Device.iOS ? -1.2
                : Device.RuntimePlatform == Device.Android ? -0.7
                : 0d;
            GridNavigationBar.Children.Add(LeftTitleLabel);

            Grid.SetColumn(RightButtonContentPublish, 2);
            Grid.SetColumnSpan(RightButtonContentPublish, 3);
            RightButtonContentPublish.SetBinding(VisualElement.IsVisibleProperty, "HasRightButtonPublish");
            RightButtonContentPublish.HorizontalOptions = LayoutOptions.End;
            RightButtonContentPublish.VerticalOptions = LayoutOptions.End;
            RightButtonContentPublish.Padding = new Thickness(1, 8, 0, 2);
            RightButtonPublish.HorizontalOptions = LayoutOptions.Center;
            RightButtonPublish.VerticalOptions = LayoutOptions.Center;
            RightButtonPublish.FontSize = 11;
            RightButtonPublish.WidthRequest = 110;
            var publishText = new TranslateExtension { Text = "is_publish_options_comment_photo_publish_text" }.ProvideValue(null);
            RightButtonPublish.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: publishText));
            RightButtonPublish.SetBinding(Button.CommandProperty, "RightIconCommand");
            RightButtonContentPublish.Content = RightButtonPublish;
            GridNavigationBar.Children.Add(RightButtonContentPublish);

            Grid.SetColumn(RightButtonContentApply, 2);
            Grid.SetColumnSpan(RightButtonContentApply, 3);
            RightButtonContentApply.SetBinding(VisualElement.IsVisibleProperty, "HasRightButtonApply");
            RightButtonContentApply.HorizontalOptions = LayoutOptions.End;
            RightButtonContentApply.VerticalOptions = LayoutOptions.End;
            RightButtonContentApply.Padding = new Thickness(1, 8, 0, 2);
            RightButtonApply.HorizontalOptions = LayoutOptions.Center;
            RightButtonApply.VerticalOptions = LayoutOptions.Center;
            RightButtonApply.FontSize = 11;
            RightButtonApply.WidthRequest = 110;
            var applyText = new TranslateExtension { Text = "is_publish_options_apply_text" }.ProvideValue(null);
            RightButtonApply.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: applyText));
            RightButtonApply.SetBinding(Button.CommandProperty, "RightIconCommand");
            RightButtonContentApply.Content = RightButtonApply;
            GridNavigationBar.Children.Add(RightButtonContentApply);

            Grid.SetColumn(RightTertiaryIconContent, 2);
            RightTertiaryIconContent.Padding = new Thickness(14, 4, 0, 0);
            RightTertiaryIconContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            RightTertiaryIconContent.VerticalOptions = LayoutOptions.Center;
            RightTertiaryIconContent.SetBinding(VisualElement.IsVisibleProperty, "HasRightTertiaryIcon");
            var rightTertiaryIconTap = new TapGestureRecognizer();
            rightTertiaryIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "RightTertiaryIconCommand");
            rightTertiaryIconTap.Tapped += OnRightTertiaryIconTap;
            RightTertiaryIconContent.GestureRecognizers.Add(rightTertiaryIconTap);
            RightTertiaryIcon.Style = FindIconStyle();
            RightTertiaryIcon.SetBinding(Image.SourceProperty, "RightTertiaryIconImage");
            RightTertiaryIconContent.Content = RightTertiaryIcon;
            GridNavigationBar.Children.Add(RightTertiaryIconContent);

            Grid.SetColumn(RightSecondaryIconContent, 3);
            RightSecondaryIconContent.Padding = new Thickness(14, 0, 0, 0);
            RightSecondaryIconContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            RightSecondaryIconContent.VerticalOptions = LayoutOptions.CenterAndExpand;
            RightSecondaryIconContent.SetBinding(VisualElement.IsVisibleProperty, "HasRightSecondaryIcon");
            var rightSecondaryIconTap = new TapGestureRecognizer();
            rightSecondaryIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "RightSecondaryIconCommand");
            rightSecondaryIconTap.Tapped += OnRightSecondaryIconTap;
            RightSecondaryIconContent.GestureRecognizers.Add(rightSecondaryIconTap);
            RightSecondaryIcon.Style = FindIconStyle();
            RightSecondaryIcon.HorizontalOptions = LayoutOptions.End;
            RightSecondaryIcon.HeightRequest = 20;
            RightSecondaryIcon.WidthRequest = 20;
            RightSecondaryIcon.VerticalOptions = LayoutOptions.Center;
            RightSecondaryIcon.SetBinding(Image.SourceProperty, "RightSecondaryIconImage");
            rightSecondaryIconGrid.Children.Add(RightSecondaryIcon);
            InBoxNotification.SetBinding(VisualElement.IsVisibleProperty, "ShowNotificationsBadge");
            InBoxNotification.BackgroundColor = Color.Red;
            InBoxNotification.CornerRadius = 5;
            InBoxNotification.HeightRequest = 10;
            InBoxNotification.WidthRequest = 10;
            InBoxNotification.VerticalOptions = LayoutOptions.Center;
            InBoxNotification.HorizontalOptions = LayoutOptions.Center;
            InBoxNotification.TranslationX = 8;
            InBoxNotification.TranslationY = -8;
            rightSecondaryIconGrid.Children.Add(InBoxNotification);
            RightSecondaryIconContent.Content = rightSecondaryIconGrid;
            GridNavigationBar.Children.Add(RightSecondaryIconContent);

            Grid.SetColumn(RightIconContent, 4);
            RightIconContent.Padding = new Thickness(14, 4, 4, 4);
            RightIconContent.SetBinding(VisualElement.IsVisibleProperty, "HasRightIcon");
            RightIconContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            RightIconContent.VerticalOptions = LayoutOptions.CenterAndExpand;
            var rightIconTap = new TapGestureRecognizer();
            rightIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "RightIconCommand");
            rightIconTap.Tapped += OnRightIconTap;
            RightIconContent.GestureRecognizers.Add(rightIconTap);
            RightIcon.Style = FindIconStyle();
            RightIcon.HorizontalOptions = LayoutOptions.End;
            RightIcon.HeightRequest = 20;
            RightIcon.WidthRequest = 20;
            RightIcon.VerticalOptions = LayoutOptions.Center;
            RightIcon.SetBinding(Image.SourceProperty, "RightIconImage", BindingMode.OneWay);
            RightIconContent.Content = RightIcon;
            GridNavigationBar.Children.Add(RightIconContent);

            Grid.SetColumn(RightActivityIndicator, 4);
            RightActivityIndicator.WidthRequest = 20;
            RightActivityIndicator.Margin = new Thickness(13);
            RightActivityIndicator.VerticalOptions = LayoutOptions.FillAndExpand;
            RightActivityIndicator.HorizontalOptions = LayoutOptions.End;
            RightActivityIndicator.IsVisible = false;
            RightActivityIndicator.IsRunning = false;
            var loadingTrigger = new DataTrigger(typeof(ActivityIndicator));
            loadingTrigger.Binding = new Binding("RightIconAction");
            loadingTrigger.Value = InStoriesNavigationBar.NavigationAction.Loading;
            loadingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            loadingTrigger.Setters.Add(new Setter { Property = ActivityIndicator.IsRunningProperty, Value = true });
            RightActivityIndicator.Triggers.Add(loadingTrigger);
            GridNavigationBar.Children.Add(RightActivityIndicator);

            this.Children.Add(GridNavigationBar);
        }

        private static void RegisterName(INameScope nameScope, string name, Element element) {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an unset one takes the registered name.
            if (element.StyleId == null) {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Throws if the application resources lack "SolrivikIconStyle", so it must be defined
        /// before this bar is built.
        /// </summary>
        private static Style FindIconStyle() {
            return (Style)Application.Current.Resources["SolrivikIconStyle"];
        }
    }
}
