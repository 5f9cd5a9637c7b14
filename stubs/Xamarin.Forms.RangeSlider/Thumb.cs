// Stand-in for Xamarin.Forms.RangeSlider (not served here): Thumb, which thumb a value label is for.
namespace Xamarin.RangeSlider.Common
{
    public enum Thumb
    {
        Lower,
        Upper
    }
}
