/*
 * Builds a vertical, nested menu by turning a bound collection of ProfileMenuItem objects into
 * Grid rows. Assigning ProfileMenuItems triggers Reload, which clears the control and draws a top
 * separator followed by one row per item. Each item's children are drawn recursively inside that
 * item's own grid, so nesting depth follows the item tree. Tapping a row either toggles its
 * children's expansion or hands the item to ProfileMenuItemTappedCommand.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Xamarin.Forms;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ContentViews
{
    public class ProfileMenu : Grid
    {
        public static readonly BindableProperty ProfileMenuItemTappedCommandProperty = BindableProperty.Create("ProfileMenuItemTappedCommand", typeof(ICommand), typeof(ProfileMenu), null,
                                                                              BindingMode.OneWay, null, null, null, null);
        /// <summary>
        /// Reload runs only when the property is given a new value; adding or removing items in the
        /// same collection does not redraw, since no collection-change handler is attached here.
        /// </summary>
        public static readonly BindableProperty ProfileMenuItemsProperty = BindableProperty.Create("ProfileMenuItems", typeof(ObservableCollection<ProfileMenuItem>), typeof(ProfileMenu), null,
                                                                              BindingMode.OneWay, null, OnProfileMenuItemsPropertyChanged, null, null);

        private static void OnProfileMenuItemsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ProfileMenu;
            if (control != null)
               control.Reload();
        }

        public ICommand ProfileMenuItemTappedCommand
        {
            get { return (ICommand)GetValue(ProfileMenuItemTappedCommandProperty); }
            set { SetValue(ProfileMenuItemTappedCommandProperty, value); }
        }

        public ObservableCollection<ProfileMenuItem> ProfileMenuItems
        {
            get { return (ObservableCollection<ProfileMenuItem>)GetValue(ProfileMenuItemsProperty); }
            set { SetValue(ProfileMenuItemsProperty, value); }
        }

        /// <summary>
        /// The initial child grid is a placeholder; Reload clears it once ProfileMenuItems is set.
        /// </summary>
        public ProfileMenu()
        {
            var baseGrid = new Grid { BindingContext = this, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            this.Children.Add(baseGrid);
        }

        /// <summary>
        /// Rebuilds from scratch, so stale rows never accumulate. Row 0 is a 1-unit separator, and
        /// items start at row 1.
        /// </summary>
        private void Reload()
        {
            this.Children.Clear();
            this.RowDefinitions.Clear();
            this.RowSpacing = 0;
            if (this.ProfileMenuItems != null)
            {
                this.RowDefinitions.Add(new RowDefinition() { Height = 1 });
                var separatorView = this.CreateSeparatorView();
                Grid.SetRow(separatorView, 0);
                this.Children.Add(separatorView);

                this.DrawProfileMenuItems(this, this.ProfileMenuItems);
            }
        }

        /// <summary>
        /// Rows are appended after whatever rows the grid already has. For a menu item grid that
        /// already has its text and divider rows, the first child lands in row 2.
        /// </summary>
        private void DrawProfileMenuItems(Grid mainGrid, IEnumerable<ProfileMenuItem> profileMenuItems)
        {
            if (mainGrid == null || profileMenuItems == null)
                return;

            var currentRow = mainGrid.RowDefinitions.Count;
            foreach (ProfileMenuItem profileMenuItem in profileMenuItems)
            {
                this.DrawProfileMenuItem(mainGrid, currentRow, profileMenuItem);
                currentRow++;
            }
        }

        private void DrawProfileMenuItem(Grid baseGrid, int currentRow, ProfileMenuItem profileMenuItem)
        {
            var menuItem = this.CreateMenuItem(profileMenuItem);
            // Child rows bind IsVisible to "IsExpanded". The path resolves against the child's own
            // item, because CreateMenuItem sets each grid's BindingContext explicitly.
            if (profileMenuItem.IsChild())
                menuItem.SetBinding(IsVisibleProperty, "IsExpanded");

            Grid.SetRow(menuItem, currentRow);
            // Each item adds one Auto-height row to its parent grid, so the row grows to fit any
            // nested children.
            baseGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            baseGrid.Children.Add(menuItem);

            // Recurses into the item's own grid, so grandchildren nest one level deeper.
            this.DrawProfileMenuItems(menuItem, profileMenuItem.Children);
        }

        /// <summary>
        /// Lays out text in a 60-unit row with a 1-unit divider below it. The tap command captures
        /// this specific item, not the binding context.
        /// </summary>
        private Grid CreateMenuItem(ProfileMenuItem profileMenuItem)
        {
            var menuItemGrid = new Grid() { BindingContext = profileMenuItem, RowSpacing = 0 };
            menuItemGrid.RowDefinitions.Add(new RowDefinition() { Height = 60 });
            menuItemGrid.RowDefinitions.Add(new RowDefinition() { Height = 1 });
            menuItemGrid.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { this.OnTapProfileMenuItem(profileMenuItem); }) });
            // The indent grows 32 per level: Depth 1 gives 16, and Depth 3 gives 16 + 2 × 32 = 80.
            var textView = this.CreateTextView(profileMenuItem.Name, 16 + (profileMenuItem.Depth-1) * 32);
            var entryDivider = this.CreateSeparatorView();

            Grid.SetRow(textView, 0);
            Grid.SetRow(entryDivider, 1);

            menuItemGrid.Children.Add(textView);
            menuItemGrid.Children.Add(entryDivider);
            return menuItemGrid;
        }

        /// <summary>
        /// Style, font family and size come from application resources looked up by key at creation
        /// time.
        /// </summary>
        private View CreateTextView(string text, double leftMargin)
        {
            var textView = new InetLabel
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Style = Application.Current.Resources["InetLabelGrayStyle"] as Style,
                FontFamily = Application.Current.Resources["SerifFontFamilyName"] as OnPlatform<string>,
                FontSize = (int)Application.Current.Resources["14SerifSize"],
                Text = text,
                Margin = new Thickness(leftMargin, 0, 16, 0)
            };
            return textView;
        }

        private View CreateSeparatorView()
        {
            return new BoxView() { BackgroundColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 1 };
        }

        /// <summary>
        /// Items that have children only toggle expansion. Only leaf items reach
        /// ProfileMenuItemTappedCommand.
        /// </summary>
        private void OnTapProfileMenuItem(ProfileMenuItem profileMenuItem)
        {
            if (profileMenuItem == null)
                return;

            if (profileMenuItem.ContainsChildren())
            {
                profileMenuItem.AlternateExpandChildren();
            }
            else
            {
                this.ProfileMenuItemTappedCommand.Execute(profileMenuItem);
            }
        }
    }
}
