using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service;
using GarroRia.Plugin.Pkpass;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Common;

namespace Brarovo.Solrivik.Pages
{
	public partial class BaseContentPage : ContentPage
	{
    }
}
