using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Gives the image source of an icon named by Source, e.g. for a toolbar item's icon.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ThemeIconSource : IMarkupExtension<ImageSource>
    {
        public string Source { get; set; }

        public ImageSource ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageSource.FromFile(Source);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
