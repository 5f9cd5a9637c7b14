/*
 * Declares a page bound to WSRootPageViewModel through ModelBoundContentPage, and its constructor
 * adds nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public class WSRootPageXaml : ModelBoundContentPage<WSRootPageViewModel>
	{
		public WSRootPageXaml ()
		{
		}
    }
}
