// Stand-in for the Xamarin.FFImageLoading.Svg.Forms package (not served here): SvgCachedImage as a CachedImage.
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    // A CachedImage whose Source is an SVG file. ReplaceStringMap holds text replacements
    // (old -> new) meant for the SVG text before it is drawn; nothing draws it here.
    public class SvgCachedImage : CachedImage
    {
        public static readonly BindableProperty ReplaceStringMapProperty =
            BindableProperty.Create(nameof(ReplaceStringMap), typeof(Dictionary<string, string>), typeof(SvgCachedImage));

        public Dictionary<string, string> ReplaceStringMap
        {
            get { return (Dictionary<string, string>)GetValue(ReplaceStringMapProperty); }
            set { SetValue(ReplaceStringMapProperty, value); }
        }
    }
}
