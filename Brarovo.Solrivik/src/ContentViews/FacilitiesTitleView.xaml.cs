/*
 * Code-behind for a Xamarin.Forms view whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacilitiesTitleView : ContentView {
        public FacilitiesTitleView() {
            // Builds the XAML-declared content; it must run before that content is used.
            InitializeComponent();
        }
    }
}
