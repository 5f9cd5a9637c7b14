/*
 * Builds, in code, the view for one entry of the public stores list. Store fields (Chain,
 * ComercialCenter, Address, Region, Phone, Location, NoResults) bind to the entry's own binding
 * context. The phone and location commands and MapVisible bind through the page's BindingContext.
 * Styles and converters come from FindResource, which checks the page's resources before the
 * application's. The result is a vertical stack: a details grid with a tappable map area on the
 * right, then a one-unit separator.
 */
using Brarovo.Solrivik.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using DLToolkit.Forms.Controls;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PublicStoresPage : PublicStoresPageXaml
	{				
        public PublicStoresPage (){
			
			InitializeComponent();
			
		}

		/// <summary>
		/// Page resources take precedence. The application dictionary is consulted only when the
		/// page has no dictionary or no entry for the key. Callers cast the result directly, so a
		/// resource of an unexpected type makes the cast throw.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Each call creates a new, independent control tree, so no controls are shared between
		/// list entries.
		/// </summary>
		private object LoadStoreTemplate()
		{
			var container = new StackLayout { Orientation = StackOrientation.Vertical };

			// Star widths split the space 2:1. With 300 units left after the 20 padding on each
			// side, the text column gets 200 and the map column 100. There are five auto rows, one
			// per label, and the map area spans all five.
			var storeGrid = new Grid { Padding = new Thickness(20), RowSpacing = 0 };
			Grid.SetRow(storeGrid, 0);
			storeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
			storeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			storeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			storeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			storeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			storeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			storeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var chainLabel = new InetLabel();
			Grid.SetRow(chainLabel, 0);
			Grid.SetColumn(chainLabel, 0);
			Grid.SetColumnSpan(chainLabel, 1);
			// The chain name is shown through the UpperCaseConverter resource instead of as
			// stored.
			chainLabel.SetBinding(Label.TextProperty, new Binding("Chain", converter: (IValueConverter)FindResource("UpperCaseConverter")));
			chainLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
			chainLabel.Margin = new Thickness(2);
			chainLabel.Style = (Style)FindResource("InetLabelLightStyle");
			storeGrid.Children.Add(chainLabel);

			var commercialCenterLabel = new InetLabel();
			Grid.SetRow(commercialCenterLabel, 1);
			Grid.SetColumn(commercialCenterLabel, 0);
			Grid.SetColumnSpan(commercialCenterLabel, 1);
			commercialCenterLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
			commercialCenterLabel.SetDynamicResource(Label.FontFamilyProperty, "SerifBoldFontFamilyName");
			commercialCenterLabel.SetBinding(Label.TextProperty, new Binding("ComercialCenter"));
			commercialCenterLabel.TextColor = Color.Black;
			// Visibility comes from the same ComercialCenter value, with the literal string "true"
			// passed as the converter parameter. When the label is hidden, its auto row collapses,
			// and because RowSpacing is 0 no gap is left.
			commercialCenterLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ComercialCenter", converter: (IValueConverter)FindResource("NullOrEmptyBooleanConverter"), converterParameter: "true"));
			storeGrid.Children.Add(commercialCenterLabel);

			var addressLabel = new InetLabel();
			Grid.SetRow(addressLabel, 2);
			Grid.SetColumn(addressLabel, 0);
			Grid.SetColumnSpan(addressLabel, 1);
			addressLabel.SetDynamicResource(Label.FontFamilyProperty, "SerifBoldFontFamilyName");
			addressLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
			addressLabel.Margin = new Thickness(2);
			addressLabel.SetBinding(Label.TextProperty, new Binding("Address"));
			addressLabel.TextColor = Color.Black;
			storeGrid.Children.Add(addressLabel);

			var regionLabel = new InetLabel();
			Grid.SetRow(regionLabel, 3);
			Grid.SetColumn(regionLabel, 0);
			Grid.SetColumnSpan(regionLabel, 1);
			regionLabel.SetBinding(Label.TextProperty, new Binding("Region"));
			regionLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
			regionLabel.SetDynamicResource(Label.FontFamilyProperty, "SerifFontFamilyItalicName");
			regionLabel.Margin = new Thickness(2);
			regionLabel.Style = (Style)FindResource("InetLabelLightGrayStyle");
			storeGrid.Children.Add(regionLabel);

			var phoneLabel = new InetLabel();
			Grid.SetRow(phoneLabel, 4);
			Grid.SetColumn(phoneLabel, 0);
			phoneLabel.SetBinding(Label.TextProperty, new Binding("Phone"));
			Grid.SetColumnSpan(phoneLabel, 1);
			phoneLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
			phoneLabel.Margin = new Thickness(2);
			phoneLabel.Style = (Style)FindResource("InetLabelLightStyle");
			var phoneTap = new TapGestureRecognizer();
			// The entry's binding context is the store item, so the command is reached through the
			// page via source: this. The command parameter is the item's own Phone value.
			phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneNumberCommand", source: this));
			phoneTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Phone"));
			phoneLabel.GestureRecognizers.Add(phoneTap);
			storeGrid.Children.Add(phoneLabel);

			var mapGrid = new Grid();
			Grid.SetRow(mapGrid, 0);
			Grid.SetRowSpan(mapGrid, 5);
			Grid.SetColumn(mapGrid, 1);
			Grid.SetColumnSpan(mapGrid, 1);
			// The map area fills the second column across all five rows and is pushed to its
			// bottom-right corner. A tap anywhere on it runs the location command.
			mapGrid.HorizontalOptions = LayoutOptions.EndAndExpand;
			mapGrid.VerticalOptions = LayoutOptions.EndAndExpand;
			mapGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// The second row is one unit tall and holds the underline drawn under the "see map"
			// text.
			mapGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			var locationTap = new TapGestureRecognizer();
			locationTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.LocationCommand", source: this));
			locationTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Location"));
			mapGrid.GestureRecognizers.Add(locationTap);

			var seeMapLabel = new InetLabel { StyleId = "SeeMap" };
			Grid.SetRow(seeMapLabel, 0);
			// The translated text is resolved once, when the view is built. It is not bound, so it
			// does not follow later changes to the translation source.
			seeMapLabel.Text = (string)((IMarkupExtension)new TranslateExtension { Text = "inet_publicLanding_brarovo_world_see_map" }).ProvideValue(null);
			seeMapLabel.SetDynamicResource(Label.FontSizeProperty, "14SerifSize");
			seeMapLabel.Style = (Style)FindResource("InetLabelLightStyle");
			// MapVisible is read from the page's context, so every entry shows or hides the link
			// together.
			seeMapLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.MapVisible", source: this));
			mapGrid.Children.Add(seeMapLabel);

			var underline = new Grid();
			Grid.SetRow(underline, 1);
			underline.BackgroundColor = Color.Black;
			// The underline's requested width tracks the label's laid-out Width, so the line
			// matches the text length and is centred beneath it.
			underline.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: seeMapLabel));
			underline.HorizontalOptions = LayoutOptions.Center;
			mapGrid.Children.Add(underline);

			storeGrid.Children.Add(mapGrid);
			container.Children.Add(storeGrid);

			var noResultsSeparator = new Grid();
			Grid.SetRow(noResultsSeparator, 1);
			noResultsSeparator.HeightRequest = 1;
			noResultsSeparator.BackgroundColor = Color.Black;
			// The separator shows only when the item's NoResults value converts to true.
			noResultsSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoResults"));
			container.Children.Add(noResultsSeparator);

			return container;
		}
		
	}
}
