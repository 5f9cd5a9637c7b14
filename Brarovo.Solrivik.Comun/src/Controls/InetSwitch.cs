/*
 * Extends the Switch with three bindable colours: changes to the on and thumb colours are copied
 * into the base Switch's OnColor and ThumbColor, while the off colour is only stored.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Switch with its own colours for the track when on and off and for the thumb.
    /// </summary>
    public class InetSwitch : Switch
    {
        /// <summary>
        /// The callback runs only on a change, so at Color.Default the base OnColor keeps its own
        /// value; a later SwitchOnColor overwrites an OnColor set directly.
        /// </summary>
        public static readonly BindableProperty SwitchOnColorProperty = BindableProperty.Create(
            nameof(SwitchOnColor), typeof(Color), typeof(InetSwitch), Color.Default,
            propertyChanged: (b, o, n) => ((InetSwitch)b).OnColor = (Color)n);

        /// <summary>
        /// With no propertyChanged callback, setting this changes no base Switch property.
        /// </summary>
        public static readonly BindableProperty SwitchOffColorProperty =
            BindableProperty.Create(nameof(SwitchOffColor), typeof(Color), typeof(InetSwitch), Color.Default);

        /// <summary>
        /// The same copy as SwitchOnColor, into the base ThumbColor.
        /// </summary>
        public static readonly BindableProperty SwitchThumbColorProperty = BindableProperty.Create(
            nameof(SwitchThumbColor), typeof(Color), typeof(InetSwitch), Color.Default,
            propertyChanged: (b, o, n) => ((InetSwitch)b).ThumbColor = (Color)n);

        public Color SwitchOnColor
        {
            get { return (Color)GetValue(SwitchOnColorProperty); }
            set { SetValue(SwitchOnColorProperty, value); }
        }

        /// <summary>
        /// Track colour while off; the platform renderer applies it.
        /// </summary>
        public Color SwitchOffColor
        {
            get { return (Color)GetValue(SwitchOffColorProperty); }
            set { SetValue(SwitchOffColorProperty, value); }
        }

        public Color SwitchThumbColor
        {
            get { return (Color)GetValue(SwitchThumbColorProperty); }
            set { SetValue(SwitchThumbColorProperty, value); }
        }
    }
}
