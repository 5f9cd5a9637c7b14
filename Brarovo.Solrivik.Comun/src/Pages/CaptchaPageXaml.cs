/*
 * Declares a page whose generic base takes CaptchaViewModel; it adds no members of its own.
 */
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.Comun.Pages
{
    public class CaptchaPageXaml : ModelBoundContentPage<CaptchaViewModel>
    {

        public CaptchaPageXaml()
        {
        }
    }
}
