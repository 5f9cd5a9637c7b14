/*
 * Rebuilds a two-column grid of icon-and-text entries whenever the bound advertisement changes,
 * one entry per characteristic. The property-changed handler clears the named Grid, then for each
 * characteristic builds a vertical StackLayout holding a 24x24 tinted icon and a two-span label
 * and places it at the next cell. Icons and labels pick up light/dark theme colours and dynamic
 * resources, so they follow theme changes after the grid is built.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Tablon.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBCharacteristicsView : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// OneWay with a static change callback, so every new value, including null, rebuilds the
        /// grid.
        /// </summary>
        public static readonly BindableProperty AdvertisementItemProperty =
            BindableProperty.Create("AdvertisementItem",
                                    typeof(AdvertisementItem),
                                    typeof(TBCharacteristicsView),
                                    null,
                                    BindingMode.OneWay,
                                    propertyChanged: CharacteristicsItemsChanged);

        #endregion

        #region Properties

        public AdvertisementItem AdvertisementItem
        {
            get { return (AdvertisementItem)GetValue(AdvertisementItemProperty); }
            set { SetValue(AdvertisementItemProperty, value); }
        }

        #endregion

        #region Constructor

        public TBCharacteristicsView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the named Grid; bindings inside the
            // Grid then resolve against this view rather than an inherited context.
            Grid.BindingContext = this;
        }

        #endregion

        #region Events

        /// <summary>
        /// Manejador del evento que se llama cuando la propiedad de las caracteristicas cambia
        /// </summary>
        public static void CharacteristicsItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null advertisement or null collection leaves items null, so the grid is only
            // cleared.
            ObservableCollection<CharacteristicItemBase>? items = ((AdvertisementItem?)newValue)?.Characteristics;
            Grid grid = ((TBCharacteristicsView)bindable).Grid;
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            if (items != null && items.Any())
            {
                int column = 0;
                int row = 0;
                foreach (CharacteristicItemBase item in items)
                {
                    // Wraps to the first column after two cells; with three items A, B, C this
                    // gives A at (0,0), B at (0,1), then C at (1,0).
                    if (column > 1)
                    {
                        column = 0;
                    }
                    // An Auto row definition is added for each item, so there are as many
                    // definitions as items.
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    StackLayout layout = CreateLayoutContainer(row, column);
                    TablonIcon img = CreateCharacteristicImage(item);
                    Xamarin.Forms.Label description = CreateDescription(item);
                    layout.Children.Add(img);
                    layout.Children.Add(description);
                    // If the grid has been disposed, this entry is skipped and the loop goes on
                    // with the next item.
                    try
                    {
                        grid.Children.Add(layout);
                    }
                    catch (ObjectDisposedException)
                    {

                    }
                    column++;
                    // Row advances only after the second column is filled.
                    if (column > 1)
                    {
                        row++;
                        continue;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Crea y obtiene el contenedor para una caracteristica
        /// </summary>
        private static StackLayout CreateLayoutContainer(int row, int column)
        {
            StackLayout layout = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(layout, row);
            Grid.SetColumn(layout, column);
            return layout;
        }

        /// <summary>
        /// Crea y obtiene la componente de imagen para la caracteristica dada
        /// </summary>
        private static TablonIcon CreateCharacteristicImage(CharacteristicItemBase characteristic)
        {
            // new Uri throws if Image is null or not an absolute URI.
            TablonIcon image = new TablonIcon
            {
                Source = ImageSource.FromUri(new Uri(characteristic.Image)),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                HeightRequest = 24,
                WidthRequest = 24,
                ThemeIsApplied = false
            };
            // Tint is black in the light theme and white in the dark theme.
            image.SetAppThemeColor(IconTintColorEffect.TintColorProperty, Color.Black, Color.White);
            return image;
        }

        /// <summary>
        /// Crea el campo de descripcion para la caracteristica dada
        /// </summary>
        private static Xamarin.Forms.Label CreateDescription(CharacteristicItemBase characteristic)
        {
            string fontFamily = GetFontFamily();
            FormattedString formattedString = new();
            // The name is trimmed and followed by a colon and a space before the value span.
            Span span = new()
            {
                Text = $"{characteristic.Name.Trim()}:" + " ",
                FontSize = 16,
                FontFamily = fontFamily
            };
            // Dynamic resources let the colour change when the resource dictionary entry is
            // replaced.
            span.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "SecondaryColor");
            formattedString.Spans.Add(span);
            span = new()
            {
                Text = characteristic.Data,
                FontSize = 16,
                FontFamily = fontFamily
            };
            span.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "GrayColor");
            formattedString.Spans.Add(span);
            // The negative top margin pulls the label up beside the icon above it in the vertical
            // StackLayout, and the 30 left inset clears the 24-wide icon.
            TablonLabel description = new()
            {
                Margin = new Thickness(30, -32, 0, 0),
                FormattedText = formattedString,
            };
            return description;
        }

        /// <summary>
        /// Obtiene el tipo de letra
        /// </summary>
        private static string GetFontFamily()
        {
            // The OnPlatform resource is turned into the current platform's string by OnPlatform's
            // implicit conversion; the indexer throws if the key is missing.
            string? fontFamily = (Application.Current.Resources["FontFamilyName"] as OnPlatform<string>);
            return fontFamily;
        }

        #endregion
    }
}
