using System.Globalization;
using System.Linq;
using System.Text;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Text helpers for labels: cutting a text to a number of lines, removing accents.
    /// </summary>
    public static class TextUtils
    {
        /// <summary>
        /// The longest start of the text that fits in maxLines lines of the given width, ended
        /// with the ellipsis; the whole text when it already fits.
        /// </summary>
        public static string GetTruncatedText(string text, double fontSize, string fontFamily, int maxLines, double width, string ellipsis)
        {
            var textMeter = DependencyService.Get<ITextMeter>();
            if (string.IsNullOrEmpty(text) || textMeter.GetLineCount(text, width, fontSize, fontFamily) <= maxLines)
            {
                return text;
            }

            int fits = 0, tooLong = text.Length;
            while (tooLong - fits > 1)
            {
                int length = (fits + tooLong) / 2;
                if (textMeter.GetLineCount(text.Substring(0, length) + ellipsis, width, fontSize, fontFamily) <= maxLines)
                {
                    fits = length;
                }
                else
                {
                    tooLong = length;
                }
            }
            return text.Substring(0, fits).TrimEnd() + ellipsis;
        }

        /// <summary>
        /// The text without accents and other diacritics ("Camión" gives "Camion").
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var letters = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                .ToArray();
            return new string(letters).Normalize(NormalizationForm.FormC);
        }
    }
}
