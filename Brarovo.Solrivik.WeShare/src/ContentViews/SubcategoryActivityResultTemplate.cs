/*
 * A Grid-based view that reports a height equal to its given width plus a fixed 46 units.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public partial class SubcategoryActivityResultTemplate : Grid
    {
        public SubcategoryActivityResultTemplate()
        {
            InitializeComponent();
        }

        public static double CalculateHeight(double width)
        {
            // For example, a width of 100 gives 100 + 16 + 6 + 24 = 146.
            return width + 2 * 8 + 6 + 24;
        }
    }
}
