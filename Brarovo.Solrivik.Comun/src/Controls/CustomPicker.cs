/*
 * A picker that on Android routes selection, focus and bindings through a separate PickerPopup,
 * and elsewhere uses the base Picker itself. The constructor picks the path once by creating the
 * popup or not, and every later step branches on whether it exists. Subscribe hooks the chosen
 * source's SelectedIndexChanged and Unfocused, and the handlers re-raise them on this control's
 * own events with this control as sender. Each binding-context change rebuilds the bindings for
 * the same path.
 */
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class CustomPicker : Picker
    {
        readonly PickerPopup pickerPopup;
        public static BindableProperty SelectedItemProperty = BindableProperty.Create(
                    propertyName: nameof(SelectedItem),
                    returnType: typeof(object),
                    declaringType: typeof(CustomPicker),
                    defaultValue: null,
                    defaultBindingMode: BindingMode.TwoWay);

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set
            {
                // Null assignments through this property are dropped, so the stored item keeps its
                // last non-null value; bindings write through SetValue and skip this check.
                if (value != null)
                {
                    this.SetValue(SelectedItemProperty, value);
                }
            }
        }

        public event System.EventHandler SelectedIndexChanged;
        public event System.EventHandler<FocusEventArgs> Unfocused;

        public CustomPicker()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                pickerPopup = new PickerPopup();
            }
            Subscribe();
        }

        /// <summary>
        /// Detaches the handlers Subscribe attached, choosing the source by the same null test.
        /// </summary>
        ~CustomPicker() => Unsubscribe();

        private void Subscribe()
        {
            if (pickerPopup == null)
            {
                base.SelectedIndexChanged += Picker_SelectedIndexChanged;
                base.Unfocused += Picker_Unfocused;
            }
            else
            {
                pickerPopup.SelectedIndexChanged += Picker_SelectedIndexChanged;
                pickerPopup.Unfocused += Picker_Unfocused;
            }
            
        }

        private void Unsubscribe()
        {
            if (pickerPopup == null)
            {
                base.SelectedIndexChanged -= Picker_SelectedIndexChanged;
                base.Unfocused -= Picker_Unfocused;
            }
            else
            {
                pickerPopup.SelectedIndexChanged -= Picker_SelectedIndexChanged;
                pickerPopup.Unfocused -= Picker_Unfocused;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if(pickerPopup == null)
            {
                // Binds the base picker's selection, two way, to a SelectedItem property on the
                // binding context.
                this.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedItem", mode: BindingMode.TwoWay));
            }
            else
            {
                // The popup mirrors this control's items, selection and index two way, and takes
                // its display binding one way from it.
                pickerPopup.SetBinding(PickerPopup.ItemsSourceProperty, new Binding("ItemsSource", mode: BindingMode.TwoWay, source: this));
                pickerPopup.SetBinding(PickerPopup.SelectedItemProperty, new Binding("SelectedItem", mode: BindingMode.TwoWay, source: this));
                pickerPopup.SetBinding(PickerPopup.SelectedIndexProperty, new Binding("SelectedIndex", mode: BindingMode.TwoWay, source: this));
                pickerPopup.SetBinding(PickerPopup.ItemDisplayBindingProperty, new Binding("ItemDisplayBinding", mode: BindingMode.OneWay, source: this));
            }
        }
      

        void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            this.Unfocused?.Invoke(this, e);
        }

        void Picker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.SelectedIndexChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Hides the base Focus, so on Android the popup gets focus; a call made through a Picker
        /// reference still reaches the base method.
        /// </summary>
        public new bool Focus()
        {
            if(pickerPopup == null)
            {
                return base.Focus();
            }
            return pickerPopup.Focus();
        }
    }
}
