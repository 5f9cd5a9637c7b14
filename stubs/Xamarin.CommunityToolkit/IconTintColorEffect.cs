// Stand-in for Xamarin.CommunityToolkit (not served here): IconTintColorEffect, the attached TintColor of an icon.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Holds the tint colour set on an image or button; with no renderer nothing repaints the
    /// icon, and GetTintColor tells what it would be painted with.
    /// </summary>
    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), Color.Default);

        public static Color GetTintColor(BindableObject view) => (Color)view.GetValue(TintColorProperty);

        public static void SetTintColor(BindableObject view, Color value) => view.SetValue(TintColorProperty, value);
    }
}
