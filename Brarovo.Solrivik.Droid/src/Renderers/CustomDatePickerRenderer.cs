/*
 * Centers the native date picker's text for CustomDatePicker elements. The setting is applied when
 * the element is attached, and again whenever a CenterText change is reported.
 */
using System.ComponentModel;

using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
  public class CustomDatePickerRenderer : DatePickerRenderer
  {
     protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.OnElementPropertyChanged(sender, e);

        // The event args are null-checked before the property name is compared with CenterText's
        // registered name.
        if (e != null && e.PropertyName == CustomDatePicker.CenterTextProperty.PropertyName)
        {
            this.Control.Gravity = GravityFlags.Center;
        }
    }

    protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
    {
        base.OnElementChanged(e);
        // Only a CustomDatePicker carries CenterText, so a plain DatePicker keeps the default
        // gravity.
        if (Element is CustomDatePicker entry)
        {
            if (entry.CenterText)
            {
                Control.Gravity = GravityFlags.Center;
            }
        }
    }
  }
}
