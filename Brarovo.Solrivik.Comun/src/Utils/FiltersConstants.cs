/*
 * Two static classes hold the same four named image-filter presets (vintage, sunset,
 * black-and-white, FilterFadded), one class with values for iOS and one for Android. Each preset
 * is a single shared FilterParams instance created when its class is first used, so every caller
 * reads the same object. The trailing comments give the range each field is read on, and the
 * ranges differ between platforms. A caller picks a class by platform and then a preset by name.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Values here are read on the ranges in the trailing comments: contrast on 0 to 200, every
    /// other field on -100 to 100.
    /// </summary>
    public static class FiltersConstantsiOS
    {
        #region VintageFilterParams

        /// <summary>
        /// Against the neutral points, this preset darkens a little, raises contrast from 100 to
        /// 120 and cuts saturation by 25.
        /// </summary>
        public static readonly FilterParams FilterVintage = new FilterParams
        {
            Brightness = -10,       // -100-100
            Contrast = 120,         // 0-200
            Hue = -20,              // -100-100
            Saturation = -25,       // -100-100
            Luminosity = 13        // -100-100
        };
        #endregion VintageFilterParams

        #region FilterSunset

        public static readonly FilterParams FilterSunset = new FilterParams
        {
            Brightness = 38,        // -100-100
            Contrast = 100,         // 0-200
            Hue = -8,               // -100-100
            Saturation = 1,        // -100-100
            Luminosity = 2  		// -100-100
        };
        #endregion FilterSunset

        #region FilterBW

        /// <summary>
        /// Saturation -100 sits at the bottom of its stated range. Hue 0 leaves hue unshifted.
        /// </summary>
        public static readonly FilterParams FilterBW = new FilterParams
         {
             Brightness = 22,        // -100-100
             Contrast = 75,         // 0-200
             Hue = 0,              // -100-100
             Saturation = -100,       // -100-100
             Luminosity = 2         // -100-100
         };
        #endregion FilterBW

        #region FilterFadded

        public static readonly FilterParams FilterFadded = new FilterParams
         {
             Brightness = 13,             // -100-100
             Contrast = 35,         // 0-200
             Hue = -15,              // -100-100
             Saturation = -40,       // -100-100
             Luminosity = 0         // -100-100
         };
        #endregion FilterFadded
    }

    /// <summary>
    /// Each trailing comment gives the Android range and then the iOS value for the same field.
    /// Contrast and hue use narrower ranges here, so the same number does not mean the same
    /// strength on both platforms.
    /// </summary>
    public static class FiltersConstantsAndroid
    {
        #region VintageFilterParams

        /// <summary>
        /// Contrast 70 on the 50 to 150 scale is below its midpoint of 100, while the iOS value of
        /// 120 on 0 to 200 is above its midpoint.
        /// </summary>
        public static readonly FilterParams FilterVintage = new FilterParams
        {
            Brightness = -50, // -100-100 iOs -10
            Contrast = 70, // 50-150 iOs 120
            Hue = -13, // -90-90 iOs -20
            Saturation = -45, // -100-100 iOs -25
            Luminosity = -2 // -100-100 iOs 13
        };
        #endregion VintageFilterParams

        #region FilterSunset

        public static readonly FilterParams FilterSunset = new FilterParams
        {
            Brightness = 30, // -100-100 iOs 38
            Contrast = 100, // 50-150 iOs 100
            Hue = -10, // -90-90  iOs -8  
            Saturation = 4, // -100-100  iOs 1
            Luminosity = -5 // -100-100  
        };
        #endregion FilterSunset

        #region FilterBW

        /// <summary>
        /// Contrast 100 is the midpoint of the 50 to 150 range.
        /// </summary>
        public static readonly FilterParams FilterBW = new FilterParams
        {
            Brightness = 20, // -100-100  iOs 22
            Contrast = 100, // 50-150  iOs 75
            Hue = 0, // -90-90  iOs 0
            Saturation = -100, // -100-100  iOs -100
            Luminosity = 0 // -100-100 
        };
        #endregion FilterBW

        #region FilterFadded

        public static readonly FilterParams FilterFadded = new FilterParams
        {
            Brightness = 15, // -100-100  iOs 13
            Contrast = 60, // 50-150  iOs 35
            Hue = -10, // -90-90  iOs -15
            Saturation = -50, // -100-100  iOs -40
            Luminosity = 0 // -100-100 
        };
        #endregion FilterFadded
    }
}
