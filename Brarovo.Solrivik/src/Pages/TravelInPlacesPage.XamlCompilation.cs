using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInPlacesPage : TravelInPlacesPageXaml
    {
    }
}
