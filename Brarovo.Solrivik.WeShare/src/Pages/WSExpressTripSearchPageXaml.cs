/*
 * Declares a page typed to WSExpressTripSearchViewModel through ModelBoundContentPage, adding
 * nothing but an empty constructor.
 */
using Xamarin.Forms;

using Brarovo.Solrivik.WeShare;
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public class WSExpressTripSearchPageXaml : ModelBoundContentPage<WSExpressTripSearchViewModel>
	{
		public WSExpressTripSearchPageXaml() 
		{
			
		}
	}
}
