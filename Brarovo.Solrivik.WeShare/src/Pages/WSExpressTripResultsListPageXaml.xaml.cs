/*
 * Declares a page whose base page type is parameterized with WSExpressTripResultsListViewModel,
 * adding no behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSExpressTripResultsListPageXaml : ModelBoundContentPage<ViewModels.WSExpressTripResultsListViewModel>
    {
        public WSExpressTripResultsListPageXaml()
        {
        }
	}
}
