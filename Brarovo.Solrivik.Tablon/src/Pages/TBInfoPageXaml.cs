using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBInfoPage : TBInfoPageXaml
    {
    }

    ///Auxiliar use to force XamlG layer
    public class TBInfoPageXaml : ModelBoundContentPage<TBInfoViewModel>
    {
    }
}
