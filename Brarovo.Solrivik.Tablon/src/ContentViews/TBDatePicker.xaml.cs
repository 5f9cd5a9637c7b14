/*
 * Date field whose value is the nullable Date property. Any change of Date runs
 * UpdateSelectedDateText, which writes the formatted date into the label and reports the old and
 * new formatted strings through OnValueChanged. Focus is handled by hand: a tap on the border
 * focuses the hidden picker and reports focus, and the picker losing focus reports unfocus.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
    /// <summary>
    /// Date field of the board forms. Date stays null until a date is chosen; the label shows the
    /// chosen date and the picker itself sits in a zero-width column, opened by a tap on the
    /// border.
    /// </summary>
    public partial class TBDatePicker : TBAbstractInput
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TBDatePicker), "", BindingMode.OneWay);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Two-way so a date picked here reaches the bound model; the callback receives the old
        /// value so the change can be reported with both sides.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(TBDatePicker), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TBDatePicker)bindable).UpdateSelectedDateText((DateTime?)oldValue));

        public DateTime? Date
        {
            get { return (DateTime?)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        public static readonly BindableProperty RequiredProperty = BindableProperty.Create(nameof(Required), typeof(bool), typeof(TBDatePicker), false, BindingMode.OneWay);

        public override bool Required
        {
            get { return (bool)GetValue(RequiredProperty); }
            set { SetValue(RequiredProperty, value); }
        }

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create(nameof(ErrorMessage), typeof(string), typeof(TBDatePicker), "", BindingMode.OneWay);

        public override string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(TBDatePicker), true, BindingMode.TwoWay);

        public override bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public TBDatePicker()
        {
            InitializeComponent();

            TapGestureRecognizer.Tapped += (sender, e) =>
            {
                // Focusing is queued on the main thread, so OnViewFocused below may run before the
                // picker has taken focus.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Picker.Focus();
                });

                // There are no focus event arguments here, so null is passed; the same holds for
                // the unfocus handler.
                OnViewFocused(null);
            };

            Picker.Unfocused += (sender, e) => OnViewUnFocused(null);

            MainLayout.BindingContext = this;
        }

        private static string Format(DateTime? date)
        {
            // The "d" pattern is the current culture's short date, so the text differs between
            // device languages; no date gives an empty string.
            return date.HasValue ? date.Value.ToString("d") : string.Empty;
        }

        private void UpdateSelectedDateText(DateTime? oldDate)
        {
            // The label is set first so OnValueChanged gets exactly the text now shown; the old
            // date goes through the same Format so both strings compare alike.
            SelectedDateText.Text = Format(Date);
            OnValueChanged(Format(oldDate), SelectedDateText.Text);
        }

        /// <summary>
        /// The shown date, or empty while no date is chosen.
        /// </summary>
        public override string GetValue()
        {
            return Format(Date);
        }

        public override Border GetBorder()
        {
            return BorderLayout;
        }
    }
}
