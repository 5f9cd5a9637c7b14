using FFImageLoading;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BCHomePage : BCHomePageXaml
	{
	}
}
