using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Factory
{
    /// <summary>
    /// The INET pages the modules open (IPageFactory): the user's profile page.
    /// </summary>
    public class PageFactory : IPageFactory
    {
        public Page CreateProfilePage()
        {
            return new ProfilePage { BindingContext = new ProfileViewModel() };
        }
    }
}
