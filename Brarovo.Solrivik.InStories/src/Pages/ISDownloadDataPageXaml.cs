/*
 * Builds the download-data page from its XAML at runtime and links the named navigation bar, on a
 * base page typed to its view model.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISDownloadDataPage : ISDownloadDataPageXaml
    {
        void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ISDownloadDataPage));
            // This lookup must come after LoadFromXaml, because the named element exists only once
            // the XAML is loaded.
            NavigationBar = this.FindByName<ContentViews.InStoriesNavigationBar>("NavigationBar");
        }
    }

    public class ISDownloadDataPageXaml : ModelBoundContentPage<ViewModels.ISDownloadDataViewModelBase>
    {
        public ISDownloadDataPageXaml()
        {
        }
    }
}
