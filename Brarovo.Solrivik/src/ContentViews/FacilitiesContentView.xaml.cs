/*
 * Builds this view's control tree from its XAML markup when constructed.
 */
namespace Brarovo.Solrivik.ContentViews
{
    public partial class FacilitiesContentView

    {
        public FacilitiesContentView()
        {
            InitializeComponent();
        }
    }
}
