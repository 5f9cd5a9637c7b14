/*
 * Formats decimal amounts in the app's current culture with thousands grouping and two decimals,
 * and drops the decimal part when it is exactly zero; the nullable overload returns a default text
 * for null.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class CurrencyExtensions
    {
        public static string ToCurrencyString(this decimal currencyValue)
        {
            var culture = LocalizeService.GetCurrentCultureInfo();
            var result = currencyValue.ToString("#,##0.00", culture);
            // Si la cultura elegida requiere los decimales (Dinamarca, Países-Bajos), los conservamos
            if (result.EndsWith($"{culture.NumberFormat.NumberDecimalSeparator}00"))
            {
                // In a culture with ',' as the decimal separator, 1234m formats as "1.234,00",
                // which ends in ",00" and becomes "1.234", while 1234.5m stays "1.234,50".
                result = result.Split(new[] { $"{culture.NumberFormat.NumberDecimalSeparator}00" }, System.StringSplitOptions.None)[0];
            }

            return result;
        }

        public static string ToCurrencyString(this decimal? currencyValue, string defaultValue = "")
        {
            if (null == currencyValue)
            {
                return defaultValue;
            }

            return ((decimal)currencyValue).ToCurrencyString();
        }
    }
}
