/*
 * Maps the ten built-in Xamarin.Forms easing functions to the integers 1 to 10 and back, so an
 * easing can be stored or passed as a number. Both methods must keep the same numbering; 0 stands
 * for any easing outside the ten and converts back to Linear.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class EasingUtils
    {
        /// <summary>
        /// Compares the argument against the static Easing instances in order; Linear, null and any
        /// other Easing match none of the ten and fall through to 0.
        /// </summary>
        public static int EasingMethodToInt(Xamarin.Forms.Easing easingMethod)
        {
            if (easingMethod == Xamarin.Forms.Easing.BounceIn)
            {
                return 1;
            }
            if (easingMethod == Xamarin.Forms.Easing.BounceOut)
            {
                return 2;
            }
            if (easingMethod == Xamarin.Forms.Easing.CubicIn)
            {
                return 3;
            }
            if (easingMethod == Xamarin.Forms.Easing.CubicInOut)
            {
                return 4;
            }
            if (easingMethod == Xamarin.Forms.Easing.CubicOut)
            {
                return 5;
            }
            if (easingMethod == Xamarin.Forms.Easing.SinIn)
            {
                return 6;
            }
            if (easingMethod == Xamarin.Forms.Easing.SinInOut)
            {
                return 7;
            }
            if (easingMethod == Xamarin.Forms.Easing.SinOut)
            {
                return 8;
            }
            if (easingMethod == Xamarin.Forms.Easing.SpringIn)
            {
                return 9;
            }
            if (easingMethod == Xamarin.Forms.Easing.SpringOut)
            {
                return 10;
            }
            return 0;
        }

        /// <summary>
        /// Inverse of EasingMethodToInt for 1 to 10; 0 and every other value, such as -1 or 11,
        /// give Linear, so a round trip keeps the ten tested easings and turns any other into
        /// Linear.
        /// </summary>
        public static Xamarin.Forms.Easing IntToEasingMethod(int value)
        {
            switch (value)
            {
                case 1:
                    return Xamarin.Forms.Easing.BounceIn;
                case 2:
                    return Xamarin.Forms.Easing.BounceOut;
                case 3:
                    return Xamarin.Forms.Easing.CubicIn;
                case 4:
                    return Xamarin.Forms.Easing.CubicInOut;
                case 5:
                    return Xamarin.Forms.Easing.CubicOut;
                case 6:
                    return Xamarin.Forms.Easing.SinIn;
                case 7:
                    return Xamarin.Forms.Easing.SinInOut;
                case 8:
                    return Xamarin.Forms.Easing.SinOut;
                case 9:
                    return Xamarin.Forms.Easing.SpringIn;
                case 10:
                    return Xamarin.Forms.Easing.SpringOut;
                // Adding an easing needs a new case here and a test in EasingMethodToInt that
                // returns the same number.
                default:
                    return Xamarin.Forms.Easing.Linear;
            }
        }
    }
}
