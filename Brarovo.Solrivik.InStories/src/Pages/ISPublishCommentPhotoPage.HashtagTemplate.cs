/*
 * Builds the visual tree for one hashtag row and returns it as a plain object. The row is a
 * two-column grid with an icon on the left and a bound label on the right, and a one-unit
 * separator line under both. Two copies of the same icon share one cell, and the app theme decides
 * which copy is visible. The label's converter is looked up at run time, first in the page
 * resources and then in the application resources.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISPublishCommentPhotoPage : ISPublishCommentPhotoPageXaml
    {
        internal object LoadDataTemplate()
        {
            Grid vistaBuscadorGrid = new Grid();
            vistaBuscadorGrid.RowSpacing = 0;
            // The fixed 60-unit column fits the 30-wide icon plus its 10-unit margins on each side
            // (50 in total), and the star column gives all remaining width to the label.
            vistaBuscadorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Absolute) });
            vistaBuscadorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Row 0 sizes itself to its tallest child, and row 1, fixed at 1 unit, holds only the
            // separator line.
            vistaBuscadorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Auto) });
            vistaBuscadorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) });

            InetIcon hashtagImageViewOscuro = new InetIcon
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30,
                Source = ImageSource.FromFile("ic_hashtag.png"),
                Margin = new Thickness(10)
            };
            Grid.SetRow(hashtagImageViewOscuro, 0);
            Grid.SetColumn(hashtagImageViewOscuro, 0);
            // SetOnAppTheme takes the light value first and then the dark value, so this copy is
            // visible only in the dark theme.
            hashtagImageViewOscuro.SetOnAppTheme(VisualElement.IsVisibleProperty, false, true);
            vistaBuscadorGrid.Children.Add(hashtagImageViewOscuro);

            InetIcon hashtagImageViewClaro = new InetIcon
            {
                VerticalOptions = LayoutOptions.Center,
                ThemeIsApplied = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30,
                Source = ImageSource.FromFile("ic_hashtag.png"),
                Margin = new Thickness(10)
            };
            Grid.SetRow(hashtagImageViewClaro, 0);
            Grid.SetColumn(hashtagImageViewClaro, 0);
            // The values are reversed from the first icon, so this copy shows only in the light
            // theme and exactly one icon is visible in cell 0,0.
            hashtagImageViewClaro.SetOnAppTheme(VisualElement.IsVisibleProperty, true, false);
            vistaBuscadorGrid.Children.Add(hashtagImageViewClaro);

            object stringCaseConverter;
            // If neither dictionary has the key, the out value stays null, and the as-cast then
            // makes a binding with no converter. The same happens if the resource is not an
            // IValueConverter.
            if (!Resources.TryGetValue("StringCaseConverter", out stringCaseConverter))
                Application.Current.Resources.TryGetValue("StringCaseConverter", out stringCaseConverter);

            InStoriesLabel hashtagLabel = new InStoriesLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0,5,0,0)
            };
            Grid.SetRow(hashtagLabel, 0);
            Grid.SetColumn(hashtagLabel, 1);
            hashtagLabel.SetBinding(Label.TextProperty, new Binding("Hashtag", converter: stringCaseConverter as IValueConverter, converterParameter: "c"));
            // Dynamic resources make the label take new font values if those resource entries are
            // replaced later.
            hashtagLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskRegular");
            hashtagLabel.SetDynamicResource(Label.FontSizeProperty, "14MonumentGroteskSize");
            vistaBuscadorGrid.Children.Add(hashtagLabel);

            BoxView separador = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separador, 1);
            Grid.SetColumn(separador, 0);
            // Spanning both columns makes the line run the full width of the row.
            Grid.SetColumnSpan(separador, 2);
            separador.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
            vistaBuscadorGrid.Children.Add(separador);

            return vistaBuscadorGrid;
        }
    }
}
