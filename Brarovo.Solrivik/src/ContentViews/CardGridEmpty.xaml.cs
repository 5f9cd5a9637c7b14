/*
 * Code-behind for a Grid whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardGridEmpty : Grid
    {
        public CardGridEmpty()
        {
            // Builds the XAML-declared children; without this call they are never created.
            InitializeComponent();
        }
    }
}
