/*
 * Defines a content page typed to ISFollowersViewModel through ModelBoundContentPage; it adds no
 * behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ObjectModel = System.Collections.ObjectModel;
using Threading = System.Threading;
using Rg.Plugins.Popup.Extensions;

using Brarovo.Solrivik.InStories.ViewModels;


namespace Brarovo.Solrivik.InStories.Pages
{   
    public class ISFollowersPageXaml : ModelBoundContentPage<ISFollowersViewModel>
    {      
        /// <summary>
        /// All setup is left to the base constructor.
        /// </summary>
        public ISFollowersPageXaml() : base()
        {            
        }
    }
}
