using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Empty main page shown while the app starts, before the app status decides the first page.
    /// </summary>
    public class BlankPage : ContentPage
    {
        public BlankPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;
        }
    }
}
