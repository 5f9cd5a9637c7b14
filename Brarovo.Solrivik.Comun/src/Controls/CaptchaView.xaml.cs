using Brarovo.Solrivik.Comun.Enums;

using Newtonsoft.Json;


using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Controls
{
}
