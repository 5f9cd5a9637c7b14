/*
 * XAML markup extension that looks up Text in the embedded TextResources resources. The lookup
 * uses the culture captured when the extension is created. Null Text gives an empty string, and a
 * missing key gives the key itself, so untranslated text still shows.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Reflection;

using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;



namespace Brarovo.Solrivik.Comun.Localization
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo ci;

        private const string ResourceId = "Brarovo.Inet.Comun.Localization.TextResources";

        public TranslateExtension()
        {
            ci = LocalizeService.GetCurrentCultureInfo();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return "";
            }

            // Builds a new ResourceManager for each lookup; for example, Text "Save" with no
            // matching resource entry returns "Save".
            var translation = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly).GetString(Text, ci);
            if (translation == null)
            {
                translation = Text;
            }

            return translation;
        }
    }
}
