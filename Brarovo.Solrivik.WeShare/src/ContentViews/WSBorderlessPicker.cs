/*
 * Wraps a WeSharePicker and the inherited error label in a vertical stack, so a page binds only to
 * this view's properties. The inner picker takes this view as its BindingContext, so each of its
 * bindings is a property path on this instance. SelectedItem binds two-way on both hops, so a pick
 * travels from the picker to SelectedItem and on to the page's source. Validate reads GetValue,
 * which turns the selected item into text.
 */
using System.Collections;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// Picker of the WeShare forms: the items show their Title; the selected item is two-way
    /// bound, with the error message under it.
    /// </summary>
    public class WSBorderlessPicker : WSAbstractInput
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(WSBorderlessPicker), null, BindingMode.OneWay);

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The callback runs after each change of SelectedItem, whether from a pick or from the
        /// page's source. It passes the new item, null included, to the command without asking
        /// CanExecute, and does nothing when no command is set. Setting a value equal to the
        /// current one raises no change, so nothing runs.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(WSBorderlessPicker), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => (bindable as WSBorderlessPicker)?.SelectedItemChangedCommand?.Execute(newValue));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Runs with the new item each time the selection changes.
        /// </summary>
        public static readonly BindableProperty SelectedItemChangedCommandProperty = BindableProperty.Create(nameof(SelectedItemChangedCommand), typeof(ICommand), typeof(WSBorderlessPicker), null, BindingMode.OneWay);

        public ICommand SelectedItemChangedCommand
        {
            get { return (ICommand)GetValue(SelectedItemChangedCommandProperty); }
            set { SetValue(SelectedItemChangedCommandProperty, value); }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(WSBorderlessPicker), string.Empty, BindingMode.OneWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public WSBorderlessPicker()
        {
            // Here the "Title" path is read on each item of ItemsSource to get its shown text;
            // this view's own Title becomes the picker's prompt through the binding below.
            var picker = new WeSharePicker { BindingContext = this, ItemDisplayBinding = new Binding("Title") };
            picker.SetBinding(Picker.ItemsSourceProperty, nameof(ItemsSource));
            picker.SetBinding(CustomPicker.SelectedItemProperty, nameof(SelectedItem), BindingMode.TwoWay);
            picker.SetBinding(Picker.TitleProperty, nameof(Title));

            Content = new StackLayout
            {
                Spacing = 0,
                Children = { picker, CreateErrorLabel() }
            };
        }

        /// <summary>
        /// Null while nothing is selected, so a Required picker fails Validate until the user
        /// picks; an item whose ToString gives an empty string also fails.
        /// </summary>
        public override string GetValue()
        {
            return SelectedItem?.ToString();
        }
    }
}
