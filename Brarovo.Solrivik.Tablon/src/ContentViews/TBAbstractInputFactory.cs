/*
 * Builds a Xamarin.Forms input control for one category field and pre-fills it from any saved
 * characteristic whose field key matches. The control kind is chosen from the field's type string.
 * CreateTBAbstractInput is the single public entry: it dispatches to one private builder per type,
 * then applies the settings common to all controls, namely the key, the padding and, for required
 * fields, a required flag plus a RequiredValidatorBehavior. Each builder finds the matching
 * characteristic the same way. It leaves the control empty or at its default when the
 * characteristics list is null or has no match.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Behaviors;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.ViewModels;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    public class TBAbstractInputFactory
    {
        /// <summary>
        /// Returns null for an unrecognised type, and in that case the common settings below are
        /// skipped, so callers have to handle a null control.
        /// </summary>
        public static TBAbstractInput CreateTBAbstractInput(CategoryField field, IEnumerable<Characteristic> characteristics)
        {
            TBAbstractInput tbInput = null;

            // Type matching is an exact, case-sensitive string comparison, so a lowercase "text"
            // would fall to the default branch.
            switch (field.Type)
            {
                case "TEXT":
                    tbInput = CreateTBEntry(field, characteristics);
                    break;
                case "NUMBER":
                    tbInput = CreateNumericTBEntry(field, characteristics);
                    break;
                case "COMBO":
                    tbInput = CreateCombo(field, characteristics);
                    break;
                case "CHECK":
                    tbInput = CreateCheck(field, characteristics);
                    break;
                case "MULTIPLE":
                    tbInput = CreatePickerMultiple(field, characteristics);
                    break;
                default:
                    Log.WriteLine("WARNING: Recibido field de tipo desconocido: " + field.Type); // NoTrack
                    break;
            }

            //Por defecto se aplican estos dos campos
            if (tbInput != null)
            {
                // Required is nullable and null is treated like false, so only an explicit true
                // adds both the flag and the validator.
                if (field.Required != null && field.Required.Value)
                {
                    tbInput.Required = true;
                    tbInput.Behaviors.Add(new RequiredValidatorBehavior());
                }

                // Key and padding are set on every control, whatever its type.
                tbInput.Key = field.Key;
                tbInput.Padding = new Thickness(10, 5, 10, 5);
            }

            return tbInput;
        }

        /// <summary>
        /// Plain text entry: the field name is the placeholder, and a matching characteristic's
        /// Data becomes the initial text.
        /// </summary>
        private static TBEntry CreateTBEntry(CategoryField field, IEnumerable<Characteristic> characteristics)
        {
            var control = new TBEntry();
            control.Placeholder = field.Name.ToString();
            if (characteristics != null)
            {
                // Only the first characteristic with this field key is used; later duplicates are
                // ignored.
                Characteristic charac = characteristics.FirstOrDefault(x => x.Field.Key == field.Key);
                if (charac != null)
                {
                    control.Text = charac.Data;
                }
            }

            return control;
        }

        /// <summary>
        /// Same as CreateTBEntry except for the numeric keyboard; the text stays a string and is
        /// not validated here.
        /// </summary>
        private static TBEntry CreateNumericTBEntry(CategoryField field, IEnumerable<Characteristic> characteristics)
        {
            var control = new TBEntry();
            control.Placeholder = field.Name.ToString();
            control.Keyboard = Keyboard.Numeric;
            if (characteristics != null)
            {
                Characteristic charac = characteristics.FirstOrDefault(x => x.Field.Key == field.Key);
                if (charac != null)
                {
                    control.Text = charac.Data;
                }
            }

            return control;
        }

        private static TBPicker CreateCombo(CategoryField field, IEnumerable<Characteristic> characteristics)
        {
            var picker = new TBPicker();
            // The picker displays each item's Title property.
            picker.DisplayProperty = "Title";
            picker.Title = field.Name.ToString();
            var items = new RangeEnabledObservableCollection<TBPickerItem>();

            // item por defecto que aparece al arrancar la app. Id nulo para que no lo reconozca como valor seleccionable
            var defaultItem = new TBPickerItem { Id = null, Title = Brarovo.Solrivik.Comun.Localization.TextResources.tda_generic_select_an_option };
            // The placeholder comes first, followed by the field's options in their original
            // order.
            items.Add(defaultItem);
            items.AddRange(field.Options.Select(x => new TBPickerItem { Id = x.Key, Title = x.Name.ToString() }));
            picker.PickerItems = items;
            // Selecting the placeholder up front means a field with no saved value shows the
            // prompt.
            picker.SelectedItem = defaultItem;

            if (characteristics != null)
            {
                Characteristic charac = characteristics.FirstOrDefault(x => x.Field.Key == field.Key);
                // A single-choice combo uses only the first saved option, whose key is matched
                // against item Ids. For example, a saved option with key "B" selects the item
                // built from option "B". If no item has that key, SelectedItem ends up null rather
                // than the placeholder.
                if (charac != null && charac.Options.Count() > 0)
                {
                    string selectedKey = charac.Options.FirstOrDefault().Key;

                    picker.SelectedItem = items.FirstOrDefault(x => x.Id == selectedKey);
                }
            }

            return picker;
        }

        private static TBCheckbox CreateCheck(CategoryField field, IEnumerable<Characteristic> characteristics)
        {
            var checkbox = new TBCheckbox();
            checkbox.Text = field.Name.ToString();

            if (characteristics != null)
            {
                Characteristic charac = characteristics.FirstOrDefault(x => x.Field.Key == field.Key);
                // The box is checked only when Data is exactly "true", compared case-sensitively;
                // any other value, including "True", leaves it unchecked.
                if (charac != null && charac.Data == "true")
                {
                    checkbox.IsChecked = true;
                }
            }

            return checkbox;
        }
        /// <summary>
        /// Multi-select picker. Unlike the combo it has no placeholder item, and it sets no
        /// selection when nothing is saved.
        /// </summary>
        private static TBPickerMultiple CreatePickerMultiple(CategoryField field, IEnumerable<Characteristic> characteristics)
        {
            TBPickerMultiple multiple = new TBPickerMultiple();
            multiple.Title = field.Name.ToString();
            RangeEnabledObservableCollection<TBPickerItem> items = new RangeEnabledObservableCollection<TBPickerItem>();
            items.AddRange(field.Options.Select(x => new TBPickerItem { Id = x.Key, Title = x.Name.ToString() }));
            multiple.PickerItems = items;

            if (characteristics != null)
            {
                Characteristic charac = characteristics.FirstOrDefault(x => x.Field.Key == field.Key);
                if (charac != null && charac.Options.Count() > 0)
                {
                    // Every saved option becomes a selected entry. These are new TBPickerItem
                    // objects built from the characteristic's options, not the instances held in
                    // PickerItems.
                    multiple.SelectedItems = new System.Collections.ObjectModel.ObservableCollection<TBPickerItem>(charac.Options.Select(x => new TBPickerItem { Id = x.Key, Title = x.Name.ToString() }));
                }
            }
            return multiple;
        }

        /// <summary>
        /// Static logger used for the unknown-type warning; as a static field it is initialised
        /// before its first use.
        /// </summary>
        private static Brarovo.Solrivik.Comun.Logger Log = Brarovo.Solrivik.Comun.LoggerFactory.GetLogger(typeof(TBAbstractInputFactory));
    }
}
