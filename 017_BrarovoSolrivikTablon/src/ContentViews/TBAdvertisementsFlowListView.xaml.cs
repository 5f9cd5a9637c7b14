using Brarovo.Solrivik.Tablon.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TBAdvertisementsFlowListView: ContentView
	{
       
    }
}
