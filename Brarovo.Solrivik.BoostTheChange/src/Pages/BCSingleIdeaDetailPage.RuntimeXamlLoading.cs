/*
 * Builds the page's visual tree from its XAML at runtime, then assigns each named element to the
 * field of the same name so the page's code can reach those controls.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCSingleIdeaDetailPage : BCSingleIdeaDetailPageXaml
    {
        private void __InitComponentRuntime()
        {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(BCSingleIdeaDetailPage));
            // These lookups must follow the XAML load, since the named elements exist only after
            // it runs.
            thisBCSingleIdeaDetailPage = this.FindByName<BCSingleIdeaDetailPageXaml>("thisBCSingleIdeaDetailPage");
            NavigationBar = this.FindByName<BCNavigationBar>("NavigationBar");
            PullToRefreshLayout = this.FindByName<PullToRefreshLayout>("PullToRefreshLayout");
            SingleObservation = this.FindByName<BindableStackLayout>("SingleObservation");
            SeeGroup = this.FindByName<Frame>("SeeGroup");
        }
    }
}
