using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Page to choose several items of a list. One instance per item type is kept, so the page
    /// that opened it can read the choice when it appears again: Acept is true once the user has
    /// accepted, and SelectedItems holds the chosen items.
    /// </summary>
    public class SelectMultipleBasePage<T> : ContentPage
    {
        private static SelectMultipleBasePage<T> instance;

        private readonly List<SelectableItem> items;

        /// <summary>
        /// The page last created, or null when there is none.
        /// </summary>
        public static SelectMultipleBasePage<T> Instance()
        {
            return instance;
        }

        /// <summary>
        /// Builds the page for the given items, with those in selectedItems already checked, and
        /// keeps it as the current instance.
        /// </summary>
        public static SelectMultipleBasePage<T> CreateInstance(string title, IEnumerable<T> allItems, IEnumerable<T> selectedItems, Func<T, string> displayText)
        {
            instance = new SelectMultipleBasePage<T>(title, allItems, selectedItems, displayText);
            return instance;
        }

        public static void DestroyInstance()
        {
            instance = null;
        }

        /// <summary>
        /// True once the choice has been accepted; the caller resets it after reading it.
        /// </summary>
        public bool Acept { get; set; }

        public IList<T> SelectedItems
        {
            get { return items.Where(x => x.IsSelected).Select(x => x.Item).ToList(); }
        }

        private SelectMultipleBasePage(string title, IEnumerable<T> allItems, IEnumerable<T> selectedItems, Func<T, string> displayText)
        {
            var selected = selectedItems?.ToList() ?? new List<T>();
            items = (allItems ?? Enumerable.Empty<T>())
                .Select(x => new SelectableItem { Item = x, Text = displayText(x), IsSelected = selected.Contains(x) })
                .ToList();

            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(BackgroundColorProperty, "PrimaryColor");

            var navigationBar = new NavigationBar { LeftIconImage = "ic_left.png", Title = title };
            navigationBar.OnLeftIconClicked += async (sender, e) => await Navigation.PopAsync();

            var listView = new TablonListView
            {
                ItemsSource = items,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateItemCell),
            };
            // A tap on a row checks or unchecks it.
            listView.ItemTapped += (sender, e) =>
            {
                if (e.Item is SelectableItem item)
                {
                    item.IsSelected = !item.IsSelected;
                }
                listView.SelectedItem = null;
            };

            var acceptButton = new TablonButton { Text = TextResources.accept, Margin = new Thickness(15) };
            acceptButton.SetDynamicResource(Button.TextColorProperty, "PrimaryColor");
            acceptButton.SetDynamicResource(Button.BackgroundColorProperty, "ColorTurquoiseTablon");
            acceptButton.Clicked += async (sender, e) =>
            {
                Acept = true;
                await Navigation.PopAsync();
            };

            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(navigationBar, 0, 0);
            grid.Children.Add(listView, 0, 1);
            grid.Children.Add(acceptButton, 0, 2);
            Content = grid;
        }

        private static object CreateItemCell()
        {
            var text = new TablonLabel { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            text.SetBinding(Label.TextProperty, nameof(SelectableItem.Text));
            text.SetDynamicResource(Label.TextColorProperty, "GrayColor");

            var checkbox = new Checkbox { VerticalOptions = LayoutOptions.Center, InputTransparent = true };
            checkbox.SetBinding(Checkbox.IsCheckedProperty, nameof(SelectableItem.IsSelected), BindingMode.OneWay);

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 10),
                Children = { text, checkbox },
            };
            return new ViewCell { View = row };
        }

        /// <summary>
        /// One row of the list: the item, its text and whether it is checked.
        /// </summary>
        public class SelectableItem : ObservableObject
        {
            private bool isSelected;

            public T Item { get; set; }

            public string Text { get; set; }

            public bool IsSelected
            {
                get => isSelected;
                set => SetProperty(ref isSelected, value);
            }
        }
    }
}
