/*
 * Fixes the generic page base to WSShareCarViewModel for WSShareCarPage to inherit.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSShareCarPageXaml : ModelBoundContentPage<Brarovo.Solrivik.WeShare.ViewModels.WSShareCarViewModel> { }
}
