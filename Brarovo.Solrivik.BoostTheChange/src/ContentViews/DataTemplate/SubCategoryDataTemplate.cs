/*
 * Draws a subcategory chip as two nested grids. The outer grid, padded by one unit, shows the
 * category colour as a border. The inner grid is filled with that colour or with black, depending
 * on Selected. Changes to Selected, the name or the colour rerun UpdateAppearance. A tap flips
 * Selected, clears the sibling items of SubcategoryList under single selection, and sends a
 * message. When an others chip becomes selected, the tap also pushes a suggestion popup.
 */
using System;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Model.Observation;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate
{
    /// <summary>
    /// A subcategory chip of the observation form, bordered and, when selected, filled with the
    /// category colour. Without MultiSelection choosing it clears the other chips of its list.
    /// Choosing the "others" chip (IsOther) offers to suggest a new subcategory of ParentName.
    /// </summary>
    public class SubCategoryDataTemplate : ContentView
    {
        public static readonly BindableProperty MultiSelectionProperty =
            BindableProperty.Create(nameof(MultiSelection), typeof(bool), typeof(SubCategoryDataTemplate), false);

        public static readonly BindableProperty IsOtherProperty =
            BindableProperty.Create(nameof(IsOther), typeof(bool), typeof(SubCategoryDataTemplate), false);

        public static readonly BindableProperty ParentNameProperty =
            BindableProperty.Create(nameof(ParentName), typeof(string), typeof(SubCategoryDataTemplate), null);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SubCategoryDataTemplate), null);

        /// <summary>
        /// Two-way binding lets the value a tap assigns flow back to the bound source. A change to
        /// Selected repaints the chip through the callback.
        /// </summary>
        public static readonly BindableProperty SelectedProperty =
            BindableProperty.Create(nameof(Selected), typeof(bool), typeof(SubCategoryDataTemplate), false, BindingMode.TwoWay, propertyChanged: OnAppearanceChanged);

        public static readonly BindableProperty SubCategoryNameProperty =
            BindableProperty.Create(nameof(SubCategoryName), typeof(string), typeof(SubCategoryDataTemplate), null, propertyChanged: OnAppearanceChanged);

        public static readonly BindableProperty SubCategoryColorProperty =
            BindableProperty.Create(nameof(SubCategoryColor), typeof(string), typeof(SubCategoryDataTemplate), null, propertyChanged: OnAppearanceChanged);

        public static readonly BindableProperty SubcategoryListProperty =
            BindableProperty.Create(nameof(SubcategoryList), typeof(SubCategoryPageItem), typeof(SubCategoryDataTemplate), null);

        public bool MultiSelection
        {
            get => (bool)GetValue(MultiSelectionProperty);
            set => SetValue(MultiSelectionProperty, value);
        }

        public bool IsOther
        {
            get => (bool)GetValue(IsOtherProperty);
            set => SetValue(IsOtherProperty, value);
        }

        public string ParentName
        {
            get => (string)GetValue(ParentNameProperty);
            set => SetValue(ParentNameProperty, value);
        }

        /// <summary>
        /// The hint of the suggestion box opened from the "others" chip.
        /// </summary>
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public bool Selected
        {
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        public string SubCategoryName
        {
            get => (string)GetValue(SubCategoryNameProperty);
            set => SetValue(SubCategoryNameProperty, value);
        }

        /// <summary>
        /// The category colour as a hex string.
        /// </summary>
        public string SubCategoryColor
        {
            get => (string)GetValue(SubCategoryColorProperty);
            set => SetValue(SubCategoryColorProperty, value);
        }

        /// <summary>
        /// The list the chip belongs to, for single selection.
        /// </summary>
        public SubCategoryPageItem SubcategoryList
        {
            get => (SubCategoryPageItem)GetValue(SubcategoryListProperty);
            set => SetValue(SubcategoryListProperty, value);
        }

        /// <summary>
        /// All three are assigned in the constructor before the first UpdateAppearance call, which
        /// reads each of them.
        /// </summary>
        private readonly Grid border;
        private readonly Grid fill;
        private readonly InetLabel nameLabel;

        public SubCategoryDataTemplate()
        {
            Padding = new Thickness(0, 0, 8, 8);
            nameLabel = new InetLabel
            {
                Margin = new Thickness(12, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            nameLabel.SetDynamicResource(Label.FontSizeProperty, "10HelveticaSize");
            // The fill grid has a fixed height of 30. The outer grid's one-unit padding is the
            // only part of the border colour left visible around it.
            fill = new Grid { HeightRequest = 30, Children = { nameLabel } };
            border = new Grid { Padding = new Thickness(1), Children = { fill } };

            var tap = new TapGestureRecognizer();
            tap.Tapped += Chip_Tapped;
            border.GestureRecognizers.Add(tap);

            Content = border;
            // Paints the default values, because the callbacks run only when a value changes.
            UpdateAppearance();
        }

        private async void Chip_Tapped(object sender, EventArgs e)
        {
            // Example: in a single-selection list, tapping an unselected chip gives select = true,
            // and every other item of the list is set to false before this chip is selected.
            // Tapping an already selected chip only deselects it and clears nothing.
            bool select = !Selected;
            if (select && !MultiSelection && SubcategoryList?.SubCategoryItems != null)
            {
                foreach (var item in SubcategoryList.SubCategoryItems)
                {
                    // The comparison is by reference against the binding context, so the chip's
                    // own item is skipped.
                    if (item != BindingContext)
                    {
                        item.Selected = false;
                    }
                }
            }
            Selected = select;
            // Sent on every tap, whether it selects or deselects, with an empty string as sender.
            MessagingCenter.Send(string.Empty, "MESSAGING_CENTER_BOOST_THE_CHANGE_MODIFY_SUBCATEGORY");

            // The popup opens only when an others chip becomes selected, and only after the
            // selection and message above.
            if (select && IsOther)
            {
                var popup = new BCNewSubcategoryPopupPage
                {
                    BindingContext = new BCNewSubcategoryPopupViewModel
                    {
                        SuggestionItem = new ObservationSuggestionItem { ParentName = ParentName }
                    }
                };
                // Looks up an element named Placeholder in the popup. When the lookup returns
                // null, the hint stays as the popup defines it.
                var editor = popup.FindByName<Editor>("Placeholder");
                if (editor != null)
                {
                    editor.Placeholder = Placeholder;
                }
                // Awaited inside an async void handler, so the tap handler returns before the
                // popup has finished opening.
                await PopupNavigation.Instance.PushAsync(popup);
            }
        }

        private static void OnAppearanceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SubCategoryDataTemplate)bindable).UpdateAppearance();
        }

        private void UpdateAppearance()
        {
            var white = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            var black = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            // Example: a null or empty SubCategoryColor gives white; any other value is parsed by
            // Color.FromHex.
            var color = string.IsNullOrEmpty(SubCategoryColor) ? white : Color.FromHex(SubCategoryColor);
            nameLabel.Text = SubCategoryName?.ToUpper();
            border.BackgroundColor = color;
            // When selected, the chip is filled with the colour and shows black text. When
            // unselected, it shows a black fill inside the coloured border and white text.
            fill.BackgroundColor = Selected ? color : black;
            nameLabel.TextColor = Selected ? black : white;
        }
    }
}
