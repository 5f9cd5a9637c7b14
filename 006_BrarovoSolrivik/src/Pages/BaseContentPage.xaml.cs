using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utilities;
using Brarovo.Solrivik.Generales.Entity;
using Brarovo.Solrivik.Generales.Entity.Responses;
using Brarovo.Solrivik.Implementation.PushNotifications;
using Brarovo.Solrivik.Map;
using Brarovo.Solrivik.Service;
using GarroRia.Plugin.Pkpass;
using Plugin.DeviceInfo;
using Toasts.Forms.Plugin.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SOLRIVIKPush = DaldanexPushManager.Core.PushFRPlugin;
using ZXing.Common;

namespace Brarovo.Solrivik.Pages
{
	public partial class BaseContentPage : ContentPage
	{
    }
}
