using System;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Date field of the INET forms: Date stays null until the user picks a date; DateString is the
    /// picked date as shown ("d" format), null while there is none.
    /// </summary>
    public class InetDatePicker : ContentView
    {
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(InetDatePicker), null, BindingMode.TwoWay, propertyChanged: OnDateChanged);

        public static readonly BindableProperty DateStringProperty =
            BindableProperty.Create(nameof(DateString), typeof(string), typeof(InetDatePicker), null);

        readonly NullableDatePicker picker;

        public InetDatePicker()
        {
            picker = new NullableDatePicker { HorizontalOptions = LayoutOptions.FillAndExpand };
            picker.DateSelected += (sender, e) => Date = e.NewDate;
            Content = picker;
        }

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public string DateString
        {
            get => (string)GetValue(DateStringProperty);
            private set => SetValue(DateStringProperty, value);
        }

        static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var datePicker = (InetDatePicker)bindable;
            var date = (DateTime?)newValue;
            datePicker.picker.NullableDate = date;
            datePicker.DateString = date?.ToString("d");
        }
    }
}
