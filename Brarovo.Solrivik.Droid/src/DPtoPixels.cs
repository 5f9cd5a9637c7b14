using Android.Content.Res;

public static class DPtoPixels
{
    /// <summary>
    /// Floating-point division keeps the fraction, so a 240 dpi screen gives a multiplier of 1.5 and
    /// a 120 dpi screen gives 0.75.
    /// </summary>
    public static int ConvertPxToDP(double px)
    {
        int densityDPI = (int)Resources.System.DisplayMetrics.DensityDpi;
        double multi = densityDPI / 160.0;
        return (int)(px * multi);
    }

}
