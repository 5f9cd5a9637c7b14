/*
 * Creates the Xamarin.Forms page that shows the profile.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Pages
{
    public interface IPageFactory
    {
        Page CreateProfilePage();
    }
}
