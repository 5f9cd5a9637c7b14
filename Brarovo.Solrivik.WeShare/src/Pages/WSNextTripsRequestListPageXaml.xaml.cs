/*
 * Declares a page class typed to WSNextTripsRequestListViewModel through its generic base, adding
 * no members of its own.
 */
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public class WSNextTripsRequestListPageXaml : ModelBoundContentPage<WSNextTripsRequestListViewModel>
	{
		
	}
}
