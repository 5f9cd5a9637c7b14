/*
 * Each time the page appears it shows the root menu and a back-only navigation bar titled with the
 * page title; on first appearance it hands its map to the binding context, and it reroutes
 * hardware back when nothing lies below it.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using static Brarovo.Solrivik.WeShare.ContentViews.WeShareNavigationBar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages {
    public partial class WSShareCarResultDetailPage : WSShareCarResultDetailPageXaml {
        public WSShareCarResultDetailPage() {
            InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            WSRootPage.ShowMenu();
            WSRootPage.ConfigureNavigationBarActions(BindingContext.Navigation, new ContentViews.NavigationBarConfiguration(
                NavigationAction.Back, NavigationAction.None, NavigationAction.None) { Title = this.Title });
        }

        protected override void OnFirstAppearing() {
            base.OnFirstAppearing();
            // The task is not awaited, so first appearance finishes before the map is added.
            BindingContext.AddMap(Map).ConfigureAwait(false);
        }

        protected override bool OnBackButtonPressed() {
            // With one page or none on the stack, OpenInetHome runs instead and returning true
            // marks back as handled.
            if (Navigation.NavigationStack.Count() <= 1) {
                Facades.Get<IPageService>().OpenInetHome(true, null);
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
