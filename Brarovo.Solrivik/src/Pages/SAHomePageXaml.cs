/*
 * Declares a page whose base class takes SAHomeViewModel as its type argument, adding no members
 * of its own.
 */
using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class SAHomePageXaml : ModelBoundContentPage<SAHomeViewModel>
    {
        /// <summary>
        /// The body is empty, so any setup comes from the base class's parameterless constructor.
        /// </summary>
        public SAHomePageXaml()
        {

        }
    }
}
