/*
 * Hooks the page's appear and disappear events: each appearance initializes the bound context
 * again, and each disappearance is passed on to the list view.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using static Brarovo.Solrivik.ContentViews.InetNavigationBar;

namespace Brarovo.Solrivik.Pages
{
    public partial class MorelessListPage : MorelessListPageXaml
    {
        public MorelessListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first, and is skipped when no binding context
            // is set.
            BindingContext?.Initialize();
        }
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
            FlowListView.OnDisappearing();
        }
    }
}
