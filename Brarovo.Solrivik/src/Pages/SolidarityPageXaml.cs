/*
 * Declares a page type whose base class is given SolidarityViewModel as its type argument and adds
 * no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class SolidarityPageXaml : ModelBoundContentPage<SolidarityViewModel>
    {
        /// <summary>
        /// The empty body still runs the base class's parameterless constructor.
        /// </summary>
        public SolidarityPageXaml()
        {
        }
    }
}
