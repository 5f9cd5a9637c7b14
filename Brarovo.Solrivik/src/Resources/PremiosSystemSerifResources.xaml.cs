/*
 * Loads XAML-defined serif resources, then on Android asks the platform IFontUtils service to
 * register italic, bold and bold-italic variants of the serif family.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Resources
{
	public partial class SystemSerifResources : ResourceDictionary
	{
		public SystemSerifResources()
		{
			InitializeComponent();
			// Other platforms get only the XAML entries and no variant registration.
			if (Device.RuntimePlatform == Device.Android)
			{
				var fontUtils = DependencyService.Get<IFontUtils>();
				fontUtils.CreateFontFamily("serif", "serif-Italic", FontAttributes.Italic);
				fontUtils.CreateFontFamily("serif", "serif-Bold", FontAttributes.Bold);
				fontUtils.CreateFontFamily("serif", "serif-BoldItalic", FontAttributes.Italic | FontAttributes.Bold);
			}
		}
	}
}
