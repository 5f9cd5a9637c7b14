/*
 * Xamarin.Forms page that loads its XAML layout on construction and adds nothing when appearing.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSMyAreaRequestListPage : WSMyAreaRequestListPageXaml
    {
        public WSMyAreaRequestListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Calls the base so its appearing handling still runs.
            base.OnAppearing();
        }
    }
}
