/*
 * Loads this resource dictionary's XAML-defined entries through InitializeComponent when it is
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Resources
{
	public partial class NotoSerifResources : ResourceDictionary
	{
		public NotoSerifResources()
		{
			InitializeComponent();
		}
	}
}
