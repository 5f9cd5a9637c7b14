/*
 * Builds, in code, the view used for one store entry on the search page: a thin black separator
 * above a white details grid. The grid holds an icon, a bold name line, four address lines and a
 * tappable phone line. Each element binds to a property of the entry's binding context, except the
 * phone tap command, which binds to the page's own BindingContext. Colors and the converter come
 * from GetTemplateResource, so those keys must exist in the page or application resources.
 */
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using GarroRia.Plugin.Pkpass;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class SearchPage : SearchPageXaml
    {
        public SearchPage() : base()
        {
            InitializeComponent();
        }

        private View CreateStoreTemplate()
        {
            // Row 0 holds the separator and row 1 holds the details, both sized to their content.
            var template = new Grid { RowSpacing = 0d };
            template.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            template.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The separator is 2 units tall on iOS and 1 on Android; on any other platform it is
            // 0, so it takes no space.
            var separator = new Grid
            {
                BackgroundColor = Color.Black,
                HeightRequest = Device.RuntimePlatform == Device.iOS ? 2d
                    : Device.RuntimePlatform == Device.Android ? 1d
                    : 0d
            };
            Grid.SetRow(separator, 0);
            template.Children.Add(separator);

            var details = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Margin = new Thickness(15d, 15d, 15d, 10d),
                BackgroundColor = Color.White
            };
            Grid.SetRow(details, 1);
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // These six rows hold, in order, the name (0), the four address lines (1 to 4) and the
            // phone (5); the 50-unit column 0 holds the icon.
            for (int row = 0; row < 6; row++)
            {
                details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            var iconContainer = new Grid();
            Grid.SetRow(iconContainer, 0);
            Grid.SetColumn(iconContainer, 0);
            Grid.SetRowSpan(iconContainer, 8);
            var icon = new CachedImage
            {
                HeightRequest = 35d,
                WidthRequest = 35d,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill,
                ErrorPlaceholder = "ic_profile.png",
                LoadingPlaceholder = "ic_profile.png",
                RetryCount = 0
            };
            icon.SetBinding(CachedImage.SourceProperty, "IconUrl");
            iconContainer.Children.Add(icon);
            details.Children.Add(iconContainer);

            var nameContainer = new Grid();
            Grid.SetRow(nameContainer, 0);
            Grid.SetColumn(nameContainer, 1);
            var nameLabel = new InetLabel();
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "SerifBoldFontFamilyName");
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "13SerifSize");
            // The cast fails if the looked-up resource is not a Color.
            nameLabel.TextColor = (Color)GetTemplateResource("ColorLabelInet");
            nameLabel.SetBinding(Label.TextProperty, "CodStorePlusChain");
            nameContainer.Children.Add(nameLabel);
            details.Children.Add(nameContainer);

            details.Children.Add(CreateStoreInfoRow(1, "Mall", new InetLabel()));
            details.Children.Add(CreateStoreInfoRow(2, "StreetAndStreetNumber", new InetLabel()));
            details.Children.Add(CreateStoreInfoRow(3, "PostalCodeAndCity", new InetLabel()));
            details.Children.Add(CreateStoreInfoRow(4, "RegionAndCountry", new InetLabel()));

            var phoneRow = CreateStoreInfoRow(5, "Phone", new UnderlineLabel());
            var phoneTap = new TapGestureRecognizer();
            // The source is the page, so the command comes from the page's BindingContext rather
            // than from the store item, while the parameter below is the item's Phone.
            phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PhoneTapCommand", source: this));
            phoneTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Phone");
            phoneRow.GestureRecognizers.Add(phoneTap);
            details.Children.Add(phoneRow);

            template.Children.Add(details);
            return template;
        }

        /// <summary>
        /// Places the label in column 1 of the given row and binds both its text and its
        /// container's visibility to the same path, so the row's visibility follows that value
        /// through the converter.
        /// </summary>
        private Grid CreateStoreInfoRow(int row, string path, Label label)
        {
            var container = new Grid();
            Grid.SetRow(container, row);
            Grid.SetColumn(container, 1);
            // Visibility goes through the NullOrEmptyBooleanConverter resource with parameter
            // "true"; the result depends on that converter.
            container.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: (IValueConverter)GetTemplateResource("NullOrEmptyBooleanConverter"), converterParameter: "true"));

            label.SetDynamicResource(Label.FontFamilyProperty, "FontFamilyName");
            label.FontSize = 12d;
            label.TextColor = (Color)GetTemplateResource("ColorGrayInet");
            label.SetBinding(Label.TextProperty, path);
            container.Children.Add(label);
            return container;
        }

        private object GetTemplateResource(string key)
        {
            // Page resources take priority; any key not found there falls back to the
            // application-wide dictionary.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
