/*
 * Declares a page whose generic base takes WSExpressTripResultsMapViewModel, adding no behaviour
 * of its own.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
	public class WSExpressTripResultsMapPageXaml : ModelBoundContentPage<WSExpressTripResultsMapViewModel>
	{
		public WSExpressTripResultsMapPageXaml()
		{
		}
	}
}
