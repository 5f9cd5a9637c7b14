/*
 * Converts Xamarin.Forms TextAlignment values into Android TextAlignment and GravityFlags. There
 * is one extension method per target, and each is a switch over Start, Center and End that throws
 * InvalidOperationException carrying the value's name for anything else.
 */
using System;
using Android.Views;

namespace Brarovo.Solrivik.Droid.Extensions
{
    public static class AlignmentExtensions
    {
        public static TextAlignment ToDroidTextAlignment(this Xamarin.Forms.TextAlignment alignment)
        {
            switch (alignment) {
            case Xamarin.Forms.TextAlignment.Center:
                return TextAlignment.Center;
            case Xamarin.Forms.TextAlignment.End:
                // ViewEnd and ViewStart follow the view's layout direction, so in a right-to-left
                // layout End lands on the left.
                return TextAlignment.ViewEnd;
            case Xamarin.Forms.TextAlignment.Start:
                return TextAlignment.ViewStart;
            default:
                throw new InvalidOperationException(alignment.ToString());
            };
        }

        public static GravityFlags ToDroidHorizontalGravity(this Xamarin.Forms.TextAlignment alignment)
        {
            switch (alignment) {
            case Xamarin.Forms.TextAlignment.Center:
                return GravityFlags.CenterHorizontal;
            case Xamarin.Forms.TextAlignment.End:
                // Unlike the text alignment mapping, horizontal gravity uses fixed Right and Left,
                // so End stays on the right even in right-to-left layouts.
                return GravityFlags.Right;
            case Xamarin.Forms.TextAlignment.Start:
                return GravityFlags.Left;
            default:
                throw new InvalidOperationException(alignment.ToString());
            };
        }

        public static GravityFlags ToDroidVerticalGravity(this Xamarin.Forms.TextAlignment alignment)
        {
            switch (alignment) {
            case Xamarin.Forms.TextAlignment.Center:
                return GravityFlags.CenterVertical;
            case Xamarin.Forms.TextAlignment.End:
                // For vertical gravity, Start means top and End means bottom.
                return GravityFlags.Bottom;
            case Xamarin.Forms.TextAlignment.Start:
                return GravityFlags.Top;
            default:
                throw new InvalidOperationException(alignment.ToString());
            };
        }
    }
}
