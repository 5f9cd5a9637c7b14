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
        public Func<Thumb, float, string> FormatLabel { get; set; }
    }
}
