using System;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Has been taken from Google Test Framework to serve as floating-point comparison.
        /// Source: http://stackoverflow.com/questions/17333/most-effective-way-for-float-and-double-comparison
        /// </summary>
        public static bool DoubleEquals(this double a, double b, double epsilon = 1E-05)
        {
            double absA = Math.Abs(a);
            double absB = Math.Abs(b);
            double diff = Math.Abs(a - b);

            if (diff < epsilon)
                return true;

            // one of the values is 0, no rel. err.
            if (absA < epsilon || absB < epsilon || diff < double.Epsilon)
                return diff < epsilon;

            return (diff / (absA + absB)) < epsilon;
        }

        public static double Clamp(this double self, double min, double max)
        {
            // If min > max, max wins.
            return Math.Min(max, Math.Max(self, min));
        }

        public static double ToRadians(this double val)
        {
            return (Math.PI / 180) * val;
        }

        public static double ToDegrees(this double radians)
        {
            return (180 / Math.PI) * radians;
        }
    }

}
