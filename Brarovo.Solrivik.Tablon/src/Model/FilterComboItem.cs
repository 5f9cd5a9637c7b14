/*
 * A search filter chosen from a list, where the selected option's key is the value sent and the
 * picker view binds to the options and the selection. An optional initial key is remembered so
 * Clean and SetInitialValue can return to it.
 */
using System.Linq;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class FilterComboItem : FilterItemBase
    {
        public string InitialValueKey { get; set; }

        public FilterComboItem() : base()
        {
        }

        public FilterComboItem(Field field) : base(field)
        {
            // Starts on a freshly built select placeholder, whose empty key gives an empty
            // UrlValue that callers treat as no filter.
            SelectedOption = OptionItem.OptionItemSelect;
        }

        public FilterComboItem(Field field, string initialValueKey) : this(field)
        {
            if (string.IsNullOrEmpty(initialValueKey))
            {
                return;
            }

            // If no option has that key, SelectedOption becomes null.
            SelectedOption = Options.FirstOrDefault(o => o.Key.Equals(initialValueKey));
            InitialValueKey = initialValueKey;
        }

        public override string UrlValue => SelectedOption?.Key;

        public override void Clean()
        {
            // Restores the option that matches InitialValueKey, or a fresh placeholder when no
            // initial key was given.
            SelectedOption = !string.IsNullOrEmpty(InitialValueKey) ?
                 Options.FirstOrDefault(o => o.Key.Equals(InitialValueKey))
                : OptionItem.OptionItemSelect;
        }

        public override void SetInitialValue(OptionItem initialValue)
        {
            InitialValueKey = initialValue.Key;
            Clean();
        }

        public override View GetView()
        {
            var pickerView = new TBPicker
            {
                BindingContext = this
            };
            pickerView.SetBinding(TBPicker.PickerItemsProperty, nameof(Options));
            pickerView.SetBinding(TBPicker.SelectedItemProperty, nameof(SelectedOption));
            pickerView.SetBinding(TBPicker.TitleProperty, nameof(Description));
            pickerView.SetBinding(TBPicker.DisplayPropertyProperty, nameof(OptionItem.Value));
            return pickerView;
        }
    }
}
