/*
 * Wraps a NullableDatePicker and the error label, binding Date two-way on both hops so that null
 * stands for no date chosen. GetValue turns the date into text for Validate, so a Required field
 * fails while Date is null.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    /// <summary>
    /// Date field of the WeShare forms: a date picker that may stay empty (Date null), with the
    /// error message under it.
    /// </summary>
    public class WSDatePicker : WSAbstractInput
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(WSDatePicker), null, BindingMode.TwoWay);

        public DateTime? Date
        {
            get { return (DateTime?)GetValue(DateProperty); }
            set { SetValue(DateProperty, value); }
        }

        /// <summary>
        /// The earliest date the picker allows, unless the page binds another one.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(WSDatePicker), new DateTime(1900, 1, 1), BindingMode.OneWay);

        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set { SetValue(MinimumDateProperty, value); }
        }

        public WSDatePicker()
        {
            var datePicker = new NullableDatePicker { BindingContext = this };
            datePicker.SetBinding(NullableDatePicker.NullableDateProperty, nameof(Date), BindingMode.TwoWay);
            datePicker.SetBinding(DatePicker.MinimumDateProperty, nameof(MinimumDate));

            Content = new StackLayout
            {
                Spacing = 0,
                Children = { datePicker, CreateErrorLabel() }
            };
        }

        public override string GetValue()
        {
            // Uses the short date pattern of the current culture; the result is null while no date
            // is set, which Validate treats as empty.
            return Date?.ToString("d");
        }
    }
}
