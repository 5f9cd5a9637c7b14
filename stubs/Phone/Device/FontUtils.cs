// The phone's fonts (IFontUtils, which the app's font resources use to make a family from an existing one and its
// attributes; no part implements it). The phone draws no text: it keeps each new family's base and attributes.
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class FontUtils : IFontUtils
    {
        public static Dictionary<string, (string BaseFamily, FontAttributes Attributes)> Families { get; } =
            new Dictionary<string, (string, FontAttributes)>();

        public void CreateFontFamily(string baseFontFamily, string newFontFamilyName, FontAttributes baseFontAttributes)
        {
            Families[newFontFamilyName] = (baseFontFamily, baseFontAttributes);
        }
    }
}
