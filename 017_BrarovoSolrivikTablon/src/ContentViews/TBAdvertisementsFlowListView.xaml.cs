using Comun.Configuration.Model.Modulo;
using Compartido;
using Compartido.Compat;
using Brarovo.Solrivik.Comun.Extension;
using Brarovo.Solrivik.Comun.Helpers;
using Brarovo.Solrivik.Tablon.Controls;
using Brarovo.Solrivik.Tablon.Helpers;
using TABLON.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TBAdvertisementsFlowListView: ContentView
	{
       
    }
}
