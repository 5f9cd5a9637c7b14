/*
 * Derives a page from ModelBoundContentPage with WSHomeViewModel as type argument, adding nothing
 * but an empty constructor.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSHomePageXaml : ModelBoundContentPage<WSHomeViewModel>
	{
		public WSHomePageXaml ()
		{
		}
    }
}
