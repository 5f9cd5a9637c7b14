/*
 * Declares a Xamarin.Forms page whose generic base is tied to ZHSustainabilityViewModel.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class ZHSustainabilityPageXaml : ModelBoundContentPage<ZHSustainabilityViewModel>
    {
        /// <summary>
        /// Empty body: construction relies solely on the base class.
        /// </summary>
        public ZHSustainabilityPageXaml()
        {
        }
    }
}
