/*
 * Creates a named font family from a base family and Xamarin.Forms attributes.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public interface IFontUtils
    {
        void CreateFontFamily(string baseFontFamily, string newFontFamilyName, FontAttributes baseFontAttributes);
    }
}
