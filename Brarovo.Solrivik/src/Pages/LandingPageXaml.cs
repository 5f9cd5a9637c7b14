/*
 * Declares a landing page type that derives from ModelBoundContentPage using LandingViewModel,
 * adding no members of its own.
 */
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;
using Xamarin.Essentials;
using Brarovo.Solrivik;

namespace Brarovo.Solrivik.Pages
{
    public class LandingPageXaml : ModelBoundContentPage<LandingViewModel>
    {     
        /// <summary>
        /// Empty body, so any construction work comes from the implicitly called base constructor.
        /// </summary>
        public LandingPageXaml()
        {
        }
    }
}
