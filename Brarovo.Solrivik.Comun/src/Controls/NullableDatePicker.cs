using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Date picker whose date may be empty: NullableDate is null until a date is chosen and again
    /// after the calendar's Clear.
    /// </summary>
    public class NullableDatePicker : CustomDatePicker
    {
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(
            nameof(NullableDate), typeof(DateTime?), typeof(NullableDatePicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) =>
            {
                // A chosen date is shown by the picker itself; null keeps the last shown date.
                if (n is DateTime date)
                {
                    ((NullableDatePicker)b).Date = date;
                }
            });

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        /// <summary>
        /// True while the calendar popup is open.
        /// </summary>
        public bool IsDialogShowing { get; set; }
    }
}
