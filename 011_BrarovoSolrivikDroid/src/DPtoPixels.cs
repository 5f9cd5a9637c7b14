using Android.Content.Res;

public static class DPtoPixels
{
    /// <summary>
    /// Integer division drops the fraction, so a 240 dpi screen gives a multiplier of 1 and
    /// anything under 160 dpi gives 0, which returns 0 for every input.
    /// </summary>
    public static int ConvertPxToDP(double px)
    {
        int densityDPI = (int)Resources.System.DisplayMetrics.DensityDpi;
        int multi = densityDPI / 160;
        return (int)(px * multi);
    }

}
