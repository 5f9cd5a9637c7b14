/*
 * Login page whose generic base class is bound to LoginViewModel.
 */
namespace Brarovo.Solrivik.Pages
{
    using Brarovo.Solrivik.ViewModels;
    using Xamarin.Forms.Xaml;

    public class LoginPageXaml : ModelBoundContentPage<LoginViewModel>
    {
        /// <summary>
        /// Empty body; only the base constructor runs.
        /// </summary>
        public LoginPageXaml()
        {

        }
    }
}
