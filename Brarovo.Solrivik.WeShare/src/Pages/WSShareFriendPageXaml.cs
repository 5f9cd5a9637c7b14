/*
 * Declares a ModelBoundContentPage typed to WSShareFriendPageViewModel; its constructor adds no
 * behaviour.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSShareFriendPageXaml : ModelBoundContentPage<WeShare.ViewModels.WSShareFriendPageViewModel>
    {
        public WSShareFriendPageXaml()
        {
        }
    }
}
