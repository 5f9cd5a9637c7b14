/*
 * Builds a CultureInfo from a culture code and returns true; for an unknown code it returns false
 * and hands back a fallback culture instead.
 */
using System.Globalization;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class CultureInfoUtils
    {        
        public static bool TryGetCultureInfo(string cultureCode, CultureInfo defaultCulture, out CultureInfo culture)
        {
            try
            {
                culture = new CultureInfo(cultureCode);
                return true;
            }
            catch (CultureNotFoundException)
            {
                // Only CultureNotFoundException is caught, so a null code still throws from the
                // constructor; on the false path a null default falls back to CurrentCulture, so
                // culture is always set.
                if (defaultCulture != null)
                {
                    culture = defaultCulture;
                }
                else
                {
                    culture = CultureInfo.CurrentCulture;
                }
            }

            return false;
        }
    }
}
