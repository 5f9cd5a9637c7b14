/*
 * Binds an activity page to BCActivityViewModel through the generic base, adding nothing else.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.ViewModels;


namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCActivityPageXaml : ModelBoundContentPage<BCActivityViewModel>
    {
        public BCActivityPageXaml() : base()
        {
        }
    }
}
