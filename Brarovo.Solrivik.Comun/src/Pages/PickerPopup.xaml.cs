/*
 * A popup page that works as a picker: Focus pushes it onto the main page's popup stack, and each
 * time it appears it rebuilds a ListView inside OptionsGrid, binds each row's label and sizes the
 * list row to fit. It also rebuilds when ItemsSource changes while it is showing. Tapping a row
 * writes SelectedIndex and then SelectedItem, which raises SelectedIndexChanged through the
 * SelectedItem change callback, and then closes the popup. Every close path (back button,
 * background tap, cancel, selection) goes through Close, which raises Unfocused.
 */
using System;
using System.Collections;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Comun.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerPopup : PopupPage
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(PickerPopup),
            null, BindingMode.OneWay, null, OnItemsSourceChanged);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem),
            typeof(object),
            typeof(PickerPopup),
            null, BindingMode.TwoWay, null, HandleBindingPropertyChangedDelegate);

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex),
            typeof(int),
            typeof(PickerPopup),
            -1, BindingMode.TwoWay);

        public static readonly BindableProperty ItemDisplayBindingProperty = BindableProperty.Create(
            nameof(ItemDisplayBinding),
            typeof(BindingBase),
            typeof(PickerPopup),
            null);

        /// <summary>
        /// Set by Focus and cleared by Close, so repeated Focus calls push the popup only once;
        /// pageIsOpened instead follows OnAppearing and OnDisappearing.
        /// </summary>
        private bool isOpened;
        private bool pageIsOpened;

        /// <summary>
        /// Raises SelectedIndexChanged only when an ItemsSource is set and the new item is not
        /// null. HandleOptionSelected sets SelectedIndex before SelectedItem, so listeners already
        /// see the new index when this fires.
        /// </summary>
        private static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = bindable as PickerPopup;

            if (picker.ItemsSource != null && newValue != null)
            {
                picker.SelectedIndexChanged?.Invoke(picker, EventArgs.Empty);
            }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (PickerPopup)bindable;
            control.OnItemsSourceChanged((IList)newValue);
        }

        public BindingBase ItemDisplayBinding
        {
            get => (BindingBase)GetValue(ItemDisplayBindingProperty);
            set => SetValue(ItemDisplayBindingProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public event EventHandler SelectedIndexChanged;

        public event EventHandler<FocusEventArgs> Unfocused;

        public PickerPopup()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            pageIsOpened = true;
            CreateView();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            pageIsOpened = false;
            // Detaches the handler from the list that is showing; the next OnAppearing builds a
            // fresh list with its own subscription.
            if (GetCurrentListView() != null)
            {
                GetCurrentListView().ItemSelected -= HandleOptionSelected;
            }
        }

        /// <summary>
        /// Changes made before the page appears are skipped, because OnAppearing builds the view
        /// from the current ItemsSource anyway.
        /// </summary>
        private void OnItemsSourceChanged(IList newValue)
        {
            if (pageIsOpened)
            {
                CreateView();
            }
        }

        private void CreateView()
        {
            CreateListView();
            SetControlsValues();
            SetControlsHeight();
        }

        protected override bool OnBackButtonPressed()
        {
            Close();
            // Returning true marks the back press as handled, so it only closes this popup.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            Close();
            return false;
        }

        public new bool Focus()
        {
            if (!isOpened)
            {
                isOpened = true;
                // The push is neither animated nor awaited, so Focus returns before the popup is
                // on screen.
                Application.Current.MainPage.Navigation.PushPopupAsync(this, false);
            }
            return base.Focus();
        }

        private void Close()
        {
            Navigation.PopPopupAsync(false);
            // Unfocused is raised with null event args, not a FocusEventArgs.
            Unfocused?.Invoke(this, null);
            isOpened = false;
        }

        private void CreateListView()
        {
            // The old list is removed first because GetCurrentListView reads Children[0]; leaving
            // it there would keep returning the stale list.
            var currentListView = GetCurrentListView();
            if (currentListView != null)
            {
                OptionsGrid.Children.Remove(currentListView);
            }
            var optionsList = new ListView
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = false,
                RowHeight = 47,
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new ViewCell
                    {
                        View = new Label
                        {
                            Margin = new Thickness(25, 0, 25, 0),
                            HorizontalTextAlignment = TextAlignment.Start,
                            FontSize = 16,
                            TextColor = Color.Black,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Center,
                            VerticalTextAlignment = TextAlignment.Center
                        }
                    };

                    return cell;
                })
            };
            optionsList.ItemSelected += HandleOptionSelected;
            OptionsGrid.Children.Add(optionsList);
        }

        private void SetControlsValues()
        {
            // The ListView must have its items before SetItemDisplayBinding walks TemplatedItems,
            // which is why SetControlsValues runs after CreateListView.
            GetCurrentListView().ItemsSource = ItemsSource;
            SetItemDisplayBinding();
        }

        private void SetControlsHeight()
        {
            int optionsContentHeight = 0;
            if (GetCurrentListView().ItemsSource != null)
            {
                // Each row counts as RowHeight plus 2, so 5 items give 5 × (47 + 2) = 245.
                optionsContentHeight = GetCurrentListView().ItemsSource.Cast<object>().Count() * (GetCurrentListView().RowHeight + 2);
            }
            // The cap is the screen height minus MainGrid's top and bottom margins, the fixed
            // height of row 1 and 15. For example, a 700 screen with 20 + 20 margins and a 60 row
            // gives 585. Twenty items would need 980, so row 0 is set to 585 and the list scrolls.
            var maxOptionsContentHeight = Globals.ScreenHeight - (MainGrid.Margin.Top + MainGrid.Margin.Bottom + MainGrid.RowDefinitions[1].Height.Value + 15);
            MainGrid.RowDefinitions[0] = new RowDefinition { Height = Math.Min(optionsContentHeight, maxOptionsContentHeight) };
        }

        private void SetItemDisplayBinding()
        {
            // Only a plain Binding contributes its Path; any other BindingBase, or none, leaves
            // path null, and rows then show each item through ToStringConverter.
            string path = null;
            if (ItemDisplayBinding != null)
            {
                path = (ItemDisplayBinding as Binding)?.Path;
            }

            foreach (var item in GetCurrentListView().TemplatedItems)
            {
                var label = (item as ViewCell)?.View as Label;

                if (label != null)
                {
                    if (path == null)
                    {
                        label.SetBinding(Label.TextProperty, new Binding(".", converter: new ToStringConverter()));
                    }
                    else
                    {
                        label.SetBinding(Label.TextProperty, new Binding(path));
                    }
                }
            }
        }

        private ListView GetCurrentListView()
        {
            if (OptionsGrid.Children.Any())
            {
                return OptionsGrid.Children[0] as ListView;
            }
            return null;
        }

        private void HandleCancelTapped(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Deselection events arrive with a null SelectedItem and are ignored, so clearing the
        /// selection neither changes the properties nor closes the popup.
        /// </summary>
        private void HandleOptionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // IndexOf returns -1 if the item is not found in ItemsSource.
                SelectedIndex = ItemsSource.IndexOf(e.SelectedItem);
                SelectedItem = e.SelectedItem;
                Close();
            }
        }
    }
}
