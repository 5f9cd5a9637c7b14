/*
 * Builds and lays out a grid of menu tiles, one per menu item, and keeps each tile view in a
 * dictionary keyed by item id so that later redraws, selection, swaps and animations reuse the
 * same views. Draw sizes square cells from the grid width, defines the rows and columns, places
 * cached or newly built tiles row by row, and returns the height the grid needs. The vibrate
 * methods share the isDragging flag, which keeps each tile's rotation loop restarting until
 * StopVibrateAnimation clears it.
 */
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using FFImageLoading.Forms;
using System.Threading.Tasks;
using System.Linq;

using System.Collections.Generic;
using System;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Utils
{
    public class MenuBuilder
    {
        /// <summary>
        /// After SwapItems, a key points to whichever view now shows that item's content, not
        /// necessarily the view first built for it.
        /// </summary>
        public IDictionary<long, MenuItemContentView> MenuItemContentViews { get; }
        private bool isDragging = false;
        private static Thickness GRID_PADDING = new Thickness(5, 5, 5, 5);


        public MenuBuilder()
        {
            MenuItemContentViews = new Dictionary<long, MenuItemContentView>();
        }

        /// <summary>
        /// Fades every cached tile by setting its layer opacity to 0.65, then sets the given item's
        /// tile to 0 so only that one stands out; a null item or an id with no cached tile leaves
        /// all tiles faded.
        /// </summary>
        public void MarkAsSelected(InetMenuItem item)
        {

            foreach (var menuItemContentView in MenuItemContentViews.Values)
            {
                menuItemContentView.LayerOpacity = 0.65;
            }


            if (item != null && MenuItemContentViews.ContainsKey(item.Id))
            {
                MenuItemContentViews[item.Id].LayerOpacity = 0;
            }
        }


        /// <summary>
        /// Swaps what two tiles display rather than moving them in the grid: text, label, icon,
        /// item id and layer opacity trade places. The dictionary entries are swapped too, so each
        /// id keeps pointing to the view that now shows its content. Both ids must already be
        /// cached, or the indexer lookups throw.
        /// </summary>
        public void SwapItems(long idItem1, long idItem2)
        {
            var item1 = MenuItemContentViews[idItem1];
            var item2 = MenuItemContentViews[idItem2];

            if (item1 == null || item2 == null)
                return;

            // item1's values are copied first because item1 is overwritten before item2 receives
            // them.
            var text = item1.Text;
            var img = item1.IconUrl;
            var menuItemId = item1.MenuItemId;
            var opacity = item1.LayerOpacity;

            item1.Text = item2.Text;
            item1.Label.Text = item2.Text;
            item1.IconUrl = item2.IconUrl;
            item1.Image.Source = item2.IconUrl;
            item1.MenuItemId = item2.MenuItemId;
            item1.LayerOpacity = item2.LayerOpacity;
            item1.IsDragging = false;

            item2.Text = text;
            item2.Label.Text = text;
            item2.IconUrl = img;
            item2.Image.Source = img;
            item2.MenuItemId = menuItemId;
            item2.LayerOpacity = opacity;
            item2.IsDragging = false;

            MenuItemContentViews[idItem1] = item2;
            MenuItemContentViews[idItem2] = item1;
        }


        /// <summary>
        /// Cells are square: the grid width less 10, split over the columns and capped by
        /// maxHeight. For a 330-wide grid, 4 columns and maxHeight 100, cells are 320 / 4 = 80
        /// high. columns must be above zero or the integer division throws.
        /// </summary>
        public double Draw(Grid grid, int columns, int maxHeight, IList<InetMenuItem> items, bool isRoot)
        {
            var maxGridWidth = (int)grid.Width - 10;

            var cellWidth = maxGridWidth / columns;
            var cellHeight = System.Math.Min(maxHeight, cellWidth);

            ConfigureGrid(grid, columns, cellHeight, items);
            DrawItems(grid, columns, cellHeight, items, items.Count(), isRoot);

            // The result is the padding plus one cell height and row spacing per row; dividing by
            // a decimal keeps the fraction so Ceiling counts a partial row, e.g. 10 items over 4
            // columns gives 3 rows.
            return (int)grid.Padding.Top + (int)grid.Padding.Bottom + (int)System.Math.Ceiling(items.Count / Decimal.Parse(columns.ToString())) * (cellHeight + grid.RowSpacing);
        }

        private void ConfigureGrid(Grid grid, int columns, int rowHeight, IList<InetMenuItem> items)
        {
            var rows = new RowDefinitionCollection();

            int extraRow = 0;

            // A remainder means a partly filled last row, so 10 items over 4 columns gives 2 full
            // rows plus this one.
            if ((items.Count % columns) > 0)
            {
                extraRow = 1;
            }

            for (int i = 0; i < extraRow + (items.Count / columns); i++)
            {
                rows.Add(new RowDefinition() { Height = rowHeight });
            }

            var cols = new ColumnDefinitionCollection();
            for (int j = 0; j < columns; j++)
            {
                cols.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }

            grid.RowDefinitions = rows;
            grid.ColumnDefinitions = cols;
        }


        /// <summary>
        /// Places items left to right, then top to bottom. A cached tile keeps the size it was
        /// built with, because size is applied only when a tile is first built.
        /// </summary>
        private void DrawItems(Grid grid, int columns, int size, IList<InetMenuItem> items, int pageSize, bool isRoot)
        {
            grid.Children.Clear();

            for (int i = 0; i < items.Count; i ++)
            {
                // Index 6 with 4 columns lands in row 1, column 2.
                var row = i / columns;
                var column = i - (row * columns);

                var menuItem = items[i];

                // Views are cached by menu item id and only new ids get a new view. The grid was
                // just cleared, so every item's view, new or cached, is placed back on it.
                if (!MenuItemContentViews.ContainsKey(menuItem.Id))
                {
                    var newItem = BuildMenuItemContentView(menuItem, size, isRoot);
                    MenuItemContentViews.Add(menuItem.Id, newItem);
                }
                grid.Children.Add(MenuItemContentViews[menuItem.Id], column, row);
            }
        }


        /// <summary>
        /// The tile's inner grid stacks, in add order, a hidden background spanning both rows, the
        /// icon, the name label in the second row, and a white box spanning both rows. Later
        /// children draw on top, so the white box's opacity fades the whole tile. For root menus
        /// the label is hidden and the icon gets a bottom margin instead.
        /// </summary>
        public MenuItemContentView BuildMenuItemContentView(InetMenuItem menuItem, int size, bool isRoot)
        {
            var menuItemContentView = new MenuItemContentView()
            {
                IsRoot = isRoot,
                MenuItemId = menuItem.Id,
                ItemHeight = size,
                ItemWidth = size,
                IconUrl = menuItem.IconUrl,
                Text = menuItem.Name.ToUpperCase()
            };

            //background
            var background = new CachedImage()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RetryCount = 0,
                Source = "bg_menu_item.png",
                IsVisible = false
            };

            menuItemContentView.GridMainLayout.Children.Add(background, 0, 0);
            Grid.SetRowSpan(background, 2);
            menuItemContentView.ImageBackground = background;          
            
            // image
            var image = new CachedImage()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                RetryCount = 0,
                Source = menuItem.IconUrl,
                HeightRequest = 21,
                WidthRequest = 21,
            };
            if (isRoot)
            {
                image.Margin = new Thickness(0, 0, 0, 10);
            }

            menuItemContentView.GridMainLayout.Children.Add(image, 0, 0);
            menuItemContentView.Image = image;

            // label
            var label = new InetLabelBold
            {
                Text = menuItem.Name.ToUpperCase(),
                TextColor = Color.Black,
                FontSize = 10,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(5, 0, 5, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
                IsVisible = !isRoot,
                HorizontalOptions = LayoutOptions.Center,
            };
            menuItemContentView.GridMainLayout.Children.Add(label, 0, 1);
            menuItemContentView.Label = label;

            //opacity layer
            var layer = new BoxView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            menuItemContentView.GridMainLayout.Children.Add(layer, 0, 0);
            Grid.SetRowSpan(layer, 2);
            menuItemContentView.OpacityLayerView = layer;
            // The tile starts at the item's own layer opacity until MarkAsSelected overrides it.
            menuItemContentView.LayerOpacity = menuItem.LayerOpacity;

            return menuItemContentView;
        }

        public void DrawMenuItemsBackground(bool isVisible)
        {
            foreach (var item in this.MenuItemContentViews.Values)
            {
                item.DrawBackground = isVisible;
            }
        }

        /// <summary>
        /// The flag is set before the loops start, because RepeatAnimation does nothing while it is
        /// false.
        /// </summary>
        public void StartVibrateAnimation()
        {
            isDragging = true;
            foreach (var item in this.MenuItemContentViews.Values)
            {
                item.DrawBackground = true;
                RepeatAnimation(item);
            }
        }

        public void RepeatAnimation(MenuItemContentView menuItemContentView)
        {
            if (isDragging)
            {
                // Each 450 ms cycle, at 16 ms per frame, rotates 0 to 4 degrees in the first
                // quarter, 4 to -4 over the middle half and back to 0 in the last quarter, so the
                // tile ends level. The finished callback calls this method again, looping until
                // isDragging is false.
                var parentAnimation = new Animation();
                var up = new Animation((double v) => menuItemContentView.Rotation = v, 0, 4);
                var down = new Animation((double V) => menuItemContentView.Rotation = V, 4, - 4);
                var down2 = new Animation((double V) => menuItemContentView.Rotation = V, -4, 0);

                parentAnimation.Add(0, 0.25, up);
                parentAnimation.Add(0.25, 0.5 + 0.25, down);
                parentAnimation.Add(0.75, 1, down2);
                parentAnimation.Commit(menuItemContentView, "RotateAnimation",
                    16,
                    250 + 200,
                    Easing.Linear,
                    (v, c) => RepeatAnimation(menuItemContentView));
            }
        }

        /// <summary>
        /// Clearing the flag stops new cycles; the 1000 ms wait outlasts one 450 ms cycle, so each
        /// tile's last wobble has ended before its background is hidden.
        /// </summary>
        public async Task StopVibrateAnimation()
        {
            isDragging = false;

            await Task.Delay(1000);

            foreach (var item in this.MenuItemContentViews.Values)
            {
                item.DrawBackground = false;
            }       
        }
    }


}
