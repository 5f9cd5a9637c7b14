/*
 * Builds the row templates for three list views on the activity publishing page: a checkbox for
 * each language, a two-column row pairing a language name with its gallery image path, and an
 * origin address label. Each template binds to property names given as strings, so the items
 * placed in each list must expose those names.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.WeShare.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public partial class WSPublishActivityPage : WSPublishActivityPageXaml
	{

        void InitControls()
        {
            languagesListView.ItemTemplate = new DataTemplate(() =>
            {
                var myCheckbox = new WSCheckbox()
                {
                    Margin = new Thickness(0, 10, 0, 10)
                };
                myCheckbox.SetBinding(WSCheckbox.IsCheckedProperty, "IsChecked");
                myCheckbox.SetBinding(WSCheckbox.TextProperty, "Name");
                myCheckbox.FontSize = 16;
                return myCheckbox;
            });

            GalleryListView.ItemTemplate = new DataTemplate(() =>
            {
                Grid grid = new Grid() { RowSpacing = 0 };
                // Both columns are weighted "3*", so each takes half of the row's width.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3*") });
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                // The second row is one unit high and holds no child.
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") });
                WSLabel languageLabel = new WSLabel() { FontSize = 16 };
                languageLabel.SetBinding(Label.TextProperty, "Name");
                // Arguments are left, right, top, bottom, so the label fills column 0 of row 0.
                grid.Children.Add(languageLabel, 0, 1, 0, 1);
                // The entry is disabled, so the user cannot type in it and its text comes only
                // from the bound GalleryImagePath.
                WSEntry pathEntry = new WSEntry() { InitText = i18n.GalleryPathNotSelected, IsEnabled = false, FontSize = 16 };
                pathEntry.SetBinding(WSEntry.TextProperty, "GalleryImagePath");
                grid.Children.Add(pathEntry, 1, 2, 0, 1);
                return new ViewCell() { View = grid };
            });
        }

        void InitOriginPlaces()
        {
            originListView.ItemTemplate = new DataTemplate(() =>
            {
                WeShareLabel addressLabel = new WeShareLabel() {
                    FontSize = 18,
                };
                addressLabel.SetBinding(Label.TextProperty, "FullAddress");
                // Padding of 5 applies to all four sides of each address row.
                return new StackLayout { Orientation = StackOrientation.Vertical, Padding = 5, Children = { addressLabel } };
            });
        }
    }
}
