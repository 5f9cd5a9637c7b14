using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
}
