/*
 * Builds the car-share search page in code: a scroll view around a ten-row grid with a header,
 * origin and destination search bars each above a hidden suggestion list, and buttons bound to
 * view-model commands.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DLToolkit.Forms.Controls;

using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSShareCarPage : WSShareCarPageXaml
    {
        private Brarovo.Solrivik.Comun.Controls.ScrollView MainScrollView;
        private PlacesBar originPlaceBar;
        private Grid originGrid;
        /// <summary>
        /// Sits inside originGrid, which starts hidden; taps on its items go to
        /// Origin_ItemSelected.
        /// </summary>
        private Brarovo.Solrivik.Comun.Controls.FlowListView originListView;
        private PlacesBar destinyPlaceBar;
        private Grid destinyGrid;
        private Brarovo.Solrivik.Comun.Controls.FlowListView destinyListView;

        private void InitializeComponent()
        {
            this.Resources = new ResourceDictionary();
            this.Resources.Add("UpperCaseConverter", new UpperCaseConverter());
            this.Resources.Add("InverseBooleanConverter", new InverseBooleanConverter());
            SetDynamicResource(BackgroundColorProperty, "PrimaryColor");
            NavigationPage.SetHasNavigationBar(this, false);

            MainScrollView = new Brarovo.Solrivik.Comun.Controls.ScrollView();
            originPlaceBar = new PlacesBar();
            originGrid = new Grid();
            originListView = new Brarovo.Solrivik.Comun.Controls.FlowListView();
            destinyPlaceBar = new PlacesBar();
            destinyGrid = new Grid();
            destinyListView = new Brarovo.Solrivik.Comun.Controls.FlowListView();

            Grid explanationTexLayout = new Grid();
            explanationTexLayout.RowSpacing = 0;
            RowDefinition smallHeaderDefinition = new RowDefinition();
            smallHeaderDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("220");
            explanationTexLayout.RowDefinitions.Add((smallHeaderDefinition));
            RowDefinition descriptionDefinition = new RowDefinition();
            descriptionDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto");
            explanationTexLayout.RowDefinitions.Add((descriptionDefinition));
            RowDefinition originGridButtonDefinition = new RowDefinition();
            originGridButtonDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("65");
            explanationTexLayout.RowDefinitions.Add((originGridButtonDefinition));
            RowDefinition originGridListDefinition = new RowDefinition();
            originGridListDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto");
            explanationTexLayout.RowDefinitions.Add((originGridListDefinition));
            RowDefinition originErrorDefinition = new RowDefinition();
            originErrorDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto");
            explanationTexLayout.RowDefinitions.Add((originErrorDefinition));
            RowDefinition destinyGridButtonDefinition = new RowDefinition();
            destinyGridButtonDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("65");
            explanationTexLayout.RowDefinitions.Add((destinyGridButtonDefinition));
            RowDefinition destinyGridListDefinition = new RowDefinition();
            destinyGridListDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto");
            explanationTexLayout.RowDefinitions.Add((destinyGridListDefinition));
            RowDefinition buttonDefinition = new RowDefinition();
            buttonDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("65");
            explanationTexLayout.RowDefinitions.Add((buttonDefinition));
            RowDefinition expressButtonDefinition = new RowDefinition();
            expressButtonDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("65");
            explanationTexLayout.RowDefinitions.Add((expressButtonDefinition));
            RowDefinition whatIsDefinition = new RowDefinition();
            whatIsDefinition.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto");
            explanationTexLayout.RowDefinitions.Add((whatIsDefinition));

            Grid weshareHeaderGrid = new Grid();
            Grid.SetRow(weshareHeaderGrid, 0);
            FFImageLoading.Forms.CachedImage HeaderImage = new FFImageLoading.Forms.CachedImage();
            HeaderImage.Aspect = Aspect.AspectFill;
            HeaderImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("HeaderImage"));
            weshareHeaderGrid.Children.Add(HeaderImage);
            WeShareLabelBold weshareLabel = new WeShareLabelBold();
            weshareLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_search_title" }).ProvideValue(null);
            weshareLabel.TextColor = Color.White;
            weshareLabel.CharacterSpacing = 1.5;
            weshareLabel.VerticalOptions = LayoutOptions.Center;
            weshareLabel.HorizontalOptions = LayoutOptions.Center;
            weshareLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
            weshareLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("24");
            weshareLabel.Margin = new Thickness(50, 0);
            weshareHeaderGrid.Children.Add(weshareLabel);
            explanationTexLayout.Children.Add(weshareHeaderGrid);

            WeShareLabel additionalTextLabel = new WeShareLabel();
            Grid.SetRow(additionalTextLabel, 1);
            additionalTextLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)this.Resources["UpperCaseConverter"], converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_description" }).ProvideValue(null)));
            additionalTextLabel.CharacterSpacing = 2.5;
            additionalTextLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14");
            additionalTextLabel.Margin = new Thickness(25, 35, 25, 25);
            additionalTextLabel.HorizontalOptions = LayoutOptions.Center;
            additionalTextLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
            explanationTexLayout.Children.Add(additionalTextLabel);

            Grid originInputGrid = new Grid();
            Grid.SetRow(originInputGrid, 2);
            originInputGrid.Padding = new Thickness(1);
            originInputGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorBorderGrayWeShare");
            originInputGrid.ColumnSpacing = 1;
            originInputGrid.Margin = new Thickness(20, 10, 20, 0);
            originInputGrid.HeightRequest = 65;

            ColumnDefinition originColumnDefinition = new ColumnDefinition();
            originColumnDefinition.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60");
            originInputGrid.ColumnDefinitions.Add(originColumnDefinition);
            ColumnDefinition originColumnDefinition2 = new ColumnDefinition();
            originColumnDefinition2.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
            originInputGrid.ColumnDefinitions.Add(originColumnDefinition2);

            Grid mapUiButton = new Grid();
            Grid.SetColumn(mapUiButton, 0);
            mapUiButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            mapUiButton.WidthRequest = 60;
            mapUiButton.HeightRequest = 60;
            TapGestureRecognizer tapOriginPositionGestureRecognizer = new TapGestureRecognizer();
            tapOriginPositionGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GetLocationCommand"));
            tapOriginPositionGestureRecognizer.CommandParameter = "Origin";
            mapUiButton.GestureRecognizers.Add(tapOriginPositionGestureRecognizer);
            WeShareIcon imageOrigin = new WeShareIcon();
            imageOrigin.Aspect = Aspect.AspectFit;
            imageOrigin.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("ic_point");
            imageOrigin.HeightRequest = 30;
            imageOrigin.WidthRequest = 30;
            imageOrigin.HorizontalOptions = LayoutOptions.Center;
            mapUiButton.Children.Add(imageOrigin);

            originInputGrid.Children.Add(mapUiButton);
            Grid forPlaceBarGridOrigin = new Grid();
            Grid.SetColumn(forPlaceBarGridOrigin, 1);
            forPlaceBarGridOrigin.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            forPlaceBarGridOrigin.HeightRequest = 70;

            originPlaceBar.Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_origin_route" }).ProvideValue(null);
            originPlaceBar.Focused += OnEntryFocused;
            originPlaceBar.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            originPlaceBar.PlacesRetrieved += Origin_Handle_PlacesRetrieved;
            originPlaceBar.TextChanged += Origin_Handle_TextChanged;
            originPlaceBar.SetBinding(Entry.TextProperty, new Binding("OriginSearchText", BindingMode.TwoWay));
            originPlaceBar.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
            originPlaceBar.VerticalOptions = LayoutOptions.Center;
            originPlaceBar.HeightRequest = 60;

            OnPlatform<Thickness> originOnMargin = new OnPlatform<Thickness>();
            originOnMargin.Platforms.Add(new On { Value = "10,0,10,0", Platform = new List<string> { "iOS" } });
            originOnMargin.Platforms.Add(new On { Value = "10,5,10,0", Platform = new List<string> { "Android" } });
            originPlaceBar.Margin = originOnMargin;

            forPlaceBarGridOrigin.Children.Add(originPlaceBar);
            originInputGrid.Children.Add(forPlaceBarGridOrigin);
            explanationTexLayout.Children.Add(originInputGrid);

            Grid.SetRow(originGrid, 3);
            originGrid.Margin = new Thickness(20, 10, 20, 0);
            originGrid.HeightRequest = 200;
            originGrid.IsVisible = false;
            originListView.VerticalOptions = LayoutOptions.Fill;
            originListView.HorizontalOptions = LayoutOptions.Fill;
            originListView.HasUnevenRows = true;
            originListView.FlowItemTapped += Origin_ItemSelected;
            originListView.SeparatorVisibility = SeparatorVisibility.None;
            originListView.FlowColumnCount = 1;
            originListView.FlowColumnTemplate = CreateOriginItemTemplate();
            originGrid.Children.Add(originListView);
            explanationTexLayout.Children.Add(originGrid);

            WeShareLabel originErrorLabel = new WeShareLabel();
            Grid.SetRow(originErrorLabel, 4);
            originErrorLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "generic_validation_error_required" }).ProvideValue(null);
            originErrorLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("12");
            originErrorLabel.TextColor = (Color)Application.Current.Resources["ColorRedTablon"];
            originErrorLabel.Margin = new Thickness(20, 5, 20, 0);
            originErrorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsValid", converter: (IValueConverter)this.Resources["InverseBooleanConverter"]));
            explanationTexLayout.Children.Add(originErrorLabel);

            Grid destinyInputGrid = new Grid();
            Grid.SetRow(destinyInputGrid, 5);
            destinyInputGrid.Padding = new Thickness(1);
            destinyInputGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorBorderGrayWeShare");
            destinyInputGrid.ColumnSpacing = 1;
            destinyInputGrid.Margin = new Thickness(20, 10, 20, 0);
            destinyInputGrid.HeightRequest = 65;

            ColumnDefinition destinyColumnDefinition = new ColumnDefinition();
            destinyColumnDefinition.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60");
            destinyInputGrid.ColumnDefinitions.Add(destinyColumnDefinition);
            ColumnDefinition destinyColumnDefinition2 = new ColumnDefinition();
            destinyColumnDefinition2.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
            destinyInputGrid.ColumnDefinitions.Add(destinyColumnDefinition2);

            Grid mapWidgetDestiny = new Grid();
            Grid.SetColumn(mapWidgetDestiny, 0);
            mapWidgetDestiny.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            mapWidgetDestiny.WidthRequest = 60;
            mapWidgetDestiny.HeightRequest = 60;
            TapGestureRecognizer tapDestinyPositionGestureRecognizer = new TapGestureRecognizer();
            tapDestinyPositionGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GetLocationCommand"));
            tapDestinyPositionGestureRecognizer.CommandParameter = "Destiny";
            mapWidgetDestiny.GestureRecognizers.Add(tapDestinyPositionGestureRecognizer);
            WeShareIcon imageDestiny = new WeShareIcon();
            imageDestiny.Aspect = Aspect.AspectFit;
            imageDestiny.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("ic_point");
            imageDestiny.HeightRequest = 30;
            imageDestiny.WidthRequest = 30;
            imageDestiny.HorizontalOptions = LayoutOptions.Center;
            mapWidgetDestiny.Children.Add(imageDestiny);

            destinyInputGrid.Children.Add(mapWidgetDestiny);
            Grid forPlaceBarGridDestinty = new Grid();
            Grid.SetColumn(forPlaceBarGridDestinty, 1);
            forPlaceBarGridDestinty.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            forPlaceBarGridDestinty.HeightRequest = 70;

            destinyPlaceBar.Placeholder = (string)((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_destiny_route" }).ProvideValue(null);
            destinyPlaceBar.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            destinyPlaceBar.Focused += OnEntryFocused;
            destinyPlaceBar.PlacesRetrieved += Destiny_Handle_PlacesRetrieved;
            destinyPlaceBar.TextChanged += Destiny_Handle_TextChanged;
            destinyPlaceBar.SetBinding(Entry.TextProperty, new Binding("DestinySearchText", BindingMode.TwoWay));
            destinyPlaceBar.VerticalOptions = LayoutOptions.Center;
            destinyPlaceBar.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18");
            destinyPlaceBar.HeightRequest = 60;

            OnPlatform<Thickness> destinyOnMargin = new OnPlatform<Thickness>();
            destinyOnMargin.Platforms.Add(new On { Value = "10,0,10,0", Platform = new List<string> { "iOS" } });
            destinyOnMargin.Platforms.Add(new On { Value = "10,5,10,0", Platform = new List<string> { "Android" } });
            destinyPlaceBar.Margin = destinyOnMargin;

            forPlaceBarGridDestinty.Children.Add(destinyPlaceBar);
            destinyInputGrid.Children.Add(forPlaceBarGridDestinty);
            explanationTexLayout.Children.Add(destinyInputGrid);

            Grid.SetRow(destinyGrid, 6);
            destinyGrid.Margin = new Thickness(20, 10, 20, 0);
            destinyGrid.HeightRequest = 200;
            destinyGrid.IsVisible = false;

            destinyListView.VerticalOptions = LayoutOptions.Fill;
            destinyListView.HorizontalOptions = LayoutOptions.Fill;
            destinyListView.HasUnevenRows = true;
            destinyListView.FlowItemTapped += Destiny_ItemSelected;
            destinyListView.SeparatorVisibility = SeparatorVisibility.None;
            destinyListView.FlowColumnCount = 1;
            destinyListView.FlowColumnTemplate = CreateDestinyItemTemplate();
            destinyGrid.Children.Add(destinyListView);
            explanationTexLayout.Children.Add(destinyGrid);

            Grid buttonGridDefinition = new Grid();
            Grid.SetRow(buttonGridDefinition, 7);
            buttonGridDefinition.ColumnSpacing = 10;
            buttonGridDefinition.Margin = new Thickness(20, 10, 20, 0);

            ColumnDefinition buttonColummnDefinition = new ColumnDefinition();
            buttonColummnDefinition.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
            buttonGridDefinition.ColumnDefinitions.Add(buttonColummnDefinition);
            ColumnDefinition buttonColummnDefinition2 = new ColumnDefinition();
            buttonColummnDefinition2.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
            buttonGridDefinition.ColumnDefinitions.Add(buttonColummnDefinition2);

            WeShareButton publishRouteButton = new WeShareButton();
            publishRouteButton.BorderWidth = 1;
            Grid.SetColumn(publishRouteButton, 0);
            publishRouteButton.SetBinding(Button.TextProperty, new Binding(".", converter: (IValueConverter)this.Resources["UpperCaseConverter"], converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_publish_route" }).ProvideValue(null)));
            publishRouteButton.SetBinding(Button.CommandProperty, new Binding("OnPublishButtonClickCommand"));
            buttonGridDefinition.Children.Add(publishRouteButton);

            WeShareButton searchRouteButton = new WeShareButton();
            Grid.SetColumn(searchRouteButton, 1);
            searchRouteButton.BorderWidth = 1;
            searchRouteButton.SetBinding(Button.TextProperty, new Binding(".", converter: (IValueConverter)this.Resources["UpperCaseConverter"], converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_search_route" }).ProvideValue(null)));
            searchRouteButton.SetBinding(Button.CommandProperty, new Binding("OnSearchButtonClickCommand"));
            buttonGridDefinition.Children.Add(searchRouteButton);

            explanationTexLayout.Children.Add(buttonGridDefinition);

            WeShareButtonDark expressTripButton = new WeShareButtonDark();
            Grid.SetRow(expressTripButton, 8);
            expressTripButton.Margin = new Thickness(20, 10, 20, 0);
            expressTripButton.BorderWidth = 1;
            expressTripButton.SetBinding(Button.TextProperty, new Binding(".", converter: (IValueConverter)this.Resources["UpperCaseConverter"], converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_express_route" }).ProvideValue(null)));
            expressTripButton.SetBinding(Button.CommandProperty, new Binding("OnExpressTripButtonClickCommand"));
            explanationTexLayout.Children.Add(expressTripButton);

            WeShareUnderlineLabel whatIsExpressTripLabel = new WeShareUnderlineLabel();
            Grid.SetRow(whatIsExpressTripLabel, 9);
            whatIsExpressTripLabel.SetDynamicResource(Label.FontSizeProperty, "12MonumentGroteskSize");
            whatIsExpressTripLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)this.Resources["UpperCaseConverter"], converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "weshare_carshare_what_is_this" }).ProvideValue(null)));
            whatIsExpressTripLabel.HorizontalOptions = LayoutOptions.Center;
            whatIsExpressTripLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
            whatIsExpressTripLabel.Margin = new Thickness(0, 25, 0, 15);
            TapGestureRecognizer tab = new TapGestureRecognizer();
            tab.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnWhatIsThisLabelClickCommand"));
            whatIsExpressTripLabel.GestureRecognizers.Add(tab);
            explanationTexLayout.Children.Add(whatIsExpressTripLabel);
            MainScrollView.Content = explanationTexLayout;
            Content = MainScrollView;
        }
    }
}
