/*
 * Lays out a list of image items as a two-column grid of square tiles. Each tile shows its image
 * cropped to fill, with a centred play icon that appears only for videos. Tapping a tile runs the
 * given command with that tile's item as the parameter.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class GalleryView : Grid
    {
        public GalleryView(double width, IList<FashionImageItem> imageItems, System.Windows.Input.ICommand tapCommand)
        {
            var margin = 20;
            Margin = new Thickness(margin, 0, margin, 30);

            // Both columns share one star-sized definition, so they split the available width
            // equally.
            var col = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            ColumnDefinitions.Add(col);
            ColumnDefinitions.Add(col);
            var row = new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) };
            RowDefinitions.Add(row);

            var row_index = 0;
            var col_index = 0;

            // With null items the view stays an empty grid that keeps its margins and one
            // auto-height row.
            if (imageItems == null) return;

            foreach (var imageItem in imageItems)
            {
                // Wraps after the second column: five items land at (0,0), (1,0), (0,1), (1,1) and
                // (0,2) as (column, row), giving three rows.
                if (col_index > 1)
                {
                    RowDefinitions.Add(row);
                    row_index++;
                    col_index = 0;
                }

                var grid = new Grid();
                // Binding the tile to itself makes its height track its own laid-out width, which
                // keeps each tile square.
                grid.BindingContext = grid;
                grid.SetBinding(Grid.HeightRequestProperty, "Width");

                // DownsampleWidth decodes the picture at the passed width rather than at its full
                // source resolution.
                var image = new CachedImage
                {
                    Source = ImageSource.FromUri(new System.Uri(imageItem.Url)),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Aspect = Aspect.AspectFill,
                    DownsampleWidth = width
                };

                var playImage = new CachedImage
                {
                    Source = "ic_play_button.png",
                    HeightRequest = 60,
                    WidthRequest = 60,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit
                };

                playImage.IsVisible = imageItem.IsVideo;
                grid.Children.Add(image);
                grid.Children.Add(playImage);

                // The item itself is the command parameter, so the handler learns which image or
                // video was tapped.
                var tap = new TapGestureRecognizer() { Command = tapCommand, CommandParameter = imageItem };
                grid.GestureRecognizers.Add(tap);

                Children.Add(grid, col_index, row_index);
                col_index++;
            }
        }
    }
}
