/*
 * Wraps a Xamarin.Forms Picker in a bindable control whose XAML layout binds to it through
 * MainLayout. Items, display path, selection, styles and a validity flag are exposed as bindable
 * properties. A change of SelectedItem re-applies the text style and then runs
 * SelectedItemChangedCommand with the new item. A change of DisplayProperty rebuilds the picker's
 * ItemDisplayBinding, and a change of IsValid toggles ErrorLabel. Only three setters of the chosen
 * style are copied onto the inner Picker: text colour, font size and font family.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Picker of the INET forms: a list of items shown by their DisplayProperty, the chosen one in
    /// SelectedItem (SelectedItemChangedCommand runs with it). While IsValid is false it shows
    /// TextError under the field.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InetPicker : ContentView
    {
        public static readonly BindableProperty PickerItemsProperty =
            BindableProperty.Create(nameof(PickerItems), typeof(IList), typeof(InetPicker), null);

        /// <summary>
        /// Two-way, so the page's bound source receives a new selection. The callback fires only
        /// when the stored value actually changes, so setting the same item again neither restyles
        /// nor runs the command.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(InetPicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((InetPicker)bindable).OnSelectedItemChanged(newValue));

        public static readonly BindableProperty SelectedItemChangedCommandProperty =
            BindableProperty.Create(nameof(SelectedItemChangedCommand), typeof(ICommand), typeof(InetPicker), null);

        /// <summary>
        /// A non-null name becomes a binding path, so "Name" would show each item's Name property;
        /// null removes the display binding.
        /// </summary>
        public static readonly BindableProperty DisplayPropertyProperty =
            BindableProperty.Create(nameof(DisplayProperty), typeof(string), typeof(InetPicker), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((InetPicker)bindable).Picker.ItemDisplayBinding = newValue == null ? null : new Binding((string)newValue));

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InetPicker), null);

        public static readonly BindableProperty PlaceholderStyleProperty =
            BindableProperty.Create(nameof(PlaceholderStyle), typeof(Style), typeof(InetPicker), null);

        public static readonly BindableProperty SelectedItemStyleProperty =
            BindableProperty.Create(nameof(SelectedItemStyle), typeof(Style), typeof(InetPicker), null);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(InetPicker), Color.Black);

        public static readonly BindableProperty ImagePickerProperty =
            BindableProperty.Create(nameof(ImagePicker), typeof(string), typeof(InetPicker), null);

        public static readonly BindableProperty TextErrorProperty =
            BindableProperty.Create(nameof(TextError), typeof(string), typeof(InetPicker), null);

        /// <summary>
        /// Defaults to true, and the callback runs only on a change, so ErrorLabel keeps its
        /// initial visibility until IsValid first becomes false.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(InetPicker), true,
                propertyChanged: (bindable, oldValue, newValue) => ((InetPicker)bindable).ErrorLabel.IsVisible = !(bool)newValue);

        public IList PickerItems
        {
            get => (IList)GetValue(PickerItemsProperty);
            set => SetValue(PickerItemsProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ICommand SelectedItemChangedCommand
        {
            get => (ICommand)GetValue(SelectedItemChangedCommandProperty);
            set => SetValue(SelectedItemChangedCommandProperty, value);
        }

        /// <summary>
        /// The property of the items that is shown; the item itself (ToString) when null.
        /// </summary>
        public string DisplayProperty
        {
            get => (string)GetValue(DisplayPropertyProperty);
            set => SetValue(DisplayPropertyProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        /// <summary>
        /// Style of the text while nothing is chosen.
        /// </summary>
        public Style PlaceholderStyle
        {
            get => (Style)GetValue(PlaceholderStyleProperty);
            set => SetValue(PlaceholderStyleProperty, value);
        }

        /// <summary>
        /// Style of the text of the chosen item.
        /// </summary>
        public Style SelectedItemStyle
        {
            get => (Style)GetValue(SelectedItemStyleProperty);
            set => SetValue(SelectedItemStyleProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public string ImagePicker
        {
            get => (string)GetValue(ImagePickerProperty);
            set => SetValue(ImagePickerProperty, value);
        }

        public string TextError
        {
            get => (string)GetValue(TextErrorProperty);
            set => SetValue(TextErrorProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public InetPicker()
        {
            InitializeComponent();

            // Only the inner layout binds to the control; the control keeps the page's context
            // for the bindings the page sets on it.
            MainLayout.BindingContext = this;
            // Runs while SelectedItem is still null, so only a PlaceholderStyle already available
            // at this point is applied here.
            ApplyTextStyle();
        }

        /// <summary>
        /// The style is applied before the command runs, so the command sees the picker already
        /// styled. The command runs only when it is set and CanExecute returns true for the new
        /// item, which is null when the selection is cleared.
        /// </summary>
        private void OnSelectedItemChanged(object selectedItem)
        {
            ApplyTextStyle();

            if (SelectedItemChangedCommand?.CanExecute(selectedItem) == true)
            {
                SelectedItemChangedCommand.Execute(selectedItem);
            }
        }

        /// <summary>
        /// Picks PlaceholderStyle when SelectedItem is null and SelectedItemStyle otherwise, then
        /// walks its setters. A setter counts only when it targets the matching Label property and
        /// its value already has the right type: Color, double or string. A font size given as the
        /// string "14" is skipped. Picker values are never reset, so a property the new style does
        /// not set keeps what the previous style gave it. Changing either style property alone does
        /// not re-run this method; only construction and a selection change do.
        /// </summary>
        private void ApplyTextStyle()
        {
            var style = SelectedItem == null ? PlaceholderStyle : SelectedItemStyle;
            if (style?.Setters != null)
            {
                foreach (var setter in style.Setters)
                {
                    if (setter.Property == Label.TextColorProperty && setter.Value is Color color)
                    {
                        Picker.TextColor = color;
                    }
                    else if (setter.Property == Label.FontSizeProperty && setter.Value is double fontSize)
                    {
                        Picker.FontSize = fontSize;
                    }
                    else if (setter.Property == Label.FontFamilyProperty && setter.Value is string fontFamily)
                    {
                        Picker.FontFamily = fontFamily;
                    }
                }
            }
        }
    }
}
