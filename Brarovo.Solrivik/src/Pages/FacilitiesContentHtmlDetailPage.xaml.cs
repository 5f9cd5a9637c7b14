/*
 * Constructs the page and builds its XAML-declared layout, adding no behavior of its own.
 */
using Brarovo.Solrivik.Comun.Controls;
using Xamarin;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages {
    public partial class FacilitiesContentHtmlDetailPage : FacilitiesContentHtmlDetailPageXaml {
        public FacilitiesContentHtmlDetailPage() {
            InitializeComponent();
        }
    }
}
