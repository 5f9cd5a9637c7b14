/*
 * Page bound to WSShareActivityViewModel; its empty constructor leaves all behavior to the base
 * page.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
	
	public class WSShareActivityPageXaml 
        : ModelBoundContentPage<WSShareActivityViewModel>
    {
        public WSShareActivityPageXaml()
        {
        }
    }
}
