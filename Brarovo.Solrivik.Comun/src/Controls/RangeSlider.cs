/*
 * Declares a two-thumb slider purely as properties: the range bounds and the two thumb values are
 * bindable, and FormatLabel is a plain delegate for the text of a thumb. The class holds no logic
 * of its own.
 */
using System;
using Xamarin.Forms;
using Xamarin.RangeSlider.Common;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Slider with a lower and an upper thumb. FormatLabel gives the text shown over a thumb for
    /// its value.
    /// </summary>
    public class RangeSlider : View
    {
        /// <summary>
        /// Defaults of 0 and 1 give a unit range, and the thumb defaults start at its two ends.
        /// </summary>
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f);

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), 1f);

        /// <summary>
        /// TwoWay, so a thumb value changed on the control is written back to the bound source; the
        /// two bounds keep the default one-way mode.
        /// </summary>
        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f, BindingMode.TwoWay);

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 1f, BindingMode.TwoWay);

        /// <summary>
        /// Not bindable, so it can only be set in code; it receives which thumb and that thumb's
        /// value and returns the text to show.
        /// </summary>
        public Func<Thumb, float, string> FormatLabel { get; set; }

        public float MinimumValue
        {
            get => (float)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public float MaximumValue
        {
            get => (float)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public float LowerValue
        {
            get => (float)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public float UpperValue
        {
            get => (float)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }
    }
}
