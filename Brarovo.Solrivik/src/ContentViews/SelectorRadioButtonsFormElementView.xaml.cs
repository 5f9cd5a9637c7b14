/*
 * Shows the options of a bound selector element as a vertical column of radio buttons in a Grid,
 * reports the key of the checked option, and shows an error label when none is checked. Setting
 * the bindable property rebuilds the buttons from the element's options. GetValues reads the
 * checked button, and Validate uses it to toggle the error label. After the first Validate call,
 * every tap on a button validates again.
 */
using Brarovo.Solrivik.Model;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class SelectorRadioButtonsFormElementView : Grid, IFormElementView
    {
        /// <summary>
        /// The change callback rebuilds the buttons only when the new value is a non-null element;
        /// a null value leaves the current buttons in place.
        /// </summary>
        public static readonly BindableProperty SelectorRadioButtonsFormElementProperty = BindableProperty.
            Create(nameof(SelectorRadioButtonsFormElement), typeof(Model.SelectorRadioButtonsFormElement), typeof(SelectorRadioButtonsFormElementView),
            null, BindingMode.OneWay, null, OnSelectorRadioButtonsFormElementChanged);

        /// <summary>
        /// Stays false until Validate first runs, so taps made before then never show the error
        /// label.
        /// </summary>
        private bool hasBeenValidated = false;

        public Brarovo.Solrivik.Model.SelectorRadioButtonsFormElement SelectorRadioButtonsFormElement
        {
            get
            {
                return (Brarovo.Solrivik.Model.SelectorRadioButtonsFormElement)GetValue(SelectorRadioButtonsFormElementProperty);
            }

            set
            {
                SetValue(SelectorRadioButtonsFormElementProperty, value);
            }
        }

        private static void OnSelectorRadioButtonsFormElementChanged
            (BindableObject bindableObject, object oldValue, object newValue)
        {
            SelectorRadioButtonsFormElementView view = bindableObject as SelectorRadioButtonsFormElementView;
            if (view != null)
            {
                Brarovo.Solrivik.Model.SelectorRadioButtonsFormElement selectorRadioButtonsFormElemen = newValue as Brarovo.Solrivik.Model.SelectorRadioButtonsFormElement;
                if (selectorRadioButtonsFormElemen != null)
                {
                    view.AddRadioButtons(selectorRadioButtonsFormElemen);
                }
            }
        }

        public SelectorRadioButtonsFormElementView()
        {
            InitializeComponent();
        }

        private void AddRadioButtons(Brarovo.Solrivik.Model.SelectorRadioButtonsFormElement selectorRadioButtonsFormElement)
        {
            // Clearing both children and rows makes a rebind replace the old buttons rather than
            // append to them.
            RadioButtonsGroup.Children.Clear();
            RadioButtonsGroup.RowDefinitions.Clear();

            if (selectorRadioButtonsFormElement.Options.IsNotNullOrEmpty())
            {
                var row = 0;
                foreach (var option in selectorRadioButtonsFormElement.Options)
                {
                    // Each option gets an auto-height row, so with three options the buttons land
                    // in rows 0, 1 and 2.
                    RadioButtonsGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // Storing the option as BindingContext lets GetValues read its key later, and
                    // every button shares one tap handler.
                    var radioButton = new InetRadioButton() { BindingContext = option, Text = option.Value, TextStyle = Application.Current.Resources["InetLabelForms"] as Style, TapCommand = new Command(OnCheckedChanged) };
                    Grid.SetRow(radioButton, row);
                    RadioButtonsGroup.Children.Add(radioButton);
                    row++;
                }
            }
        }

        public IEnumerable<string> GetValues()
        {
            // Takes the first checked button in child order, or null when none is checked.
            var optionsValues = RadioButtonsGroup.Children.FirstOrDefault(_ => _ is InetRadioButton radioButton && radioButton.IsChecked)?.BindingContext;
            // A key is returned only when the checked button's context is a string pair; otherwise
            // the result is null.
            if (optionsValues is KeyValuePair<string, string> pair)
            {
                return new List<string> { pair.Key };
            }
            else
            {
                return null;
            }
        }

        public bool Validate()
        {
            this.hasBeenValidated = true;
            var isValid = GetValues().IsNotNullOrEmpty();
            ErrorDescriptionLabel.IsVisible = !isValid;
            return isValid;
        }

        private void OnCheckedChanged()
        {
            // Until Validate has run once, taps leave the error label unchanged.
            if (hasBeenValidated)
            {
                Validate();
            }
        }
    }
}
