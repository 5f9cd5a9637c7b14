/*
 * A Grid view whose ShowText bindable property (default true) sets the left margin of upDownImg to
 * 8 when false and 4 when true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCFilterSmallView : Grid
    {
        public static readonly BindableProperty ShowTextProperty = BindableProperty.Create(nameof(ShowText), typeof(bool), typeof(BCFilterSmallView), true);

        public bool ShowText
        {
            get => (bool)GetValue(ShowTextProperty);
            set
            {
                SetValue(ShowTextProperty, value);
                // The margin changes only when a value is assigned through this setter; a value
                // applied to ShowTextProperty alone leaves upDownImg's margin unchanged.
                if (!value)
                {
                    upDownImg.Margin = new Thickness(8, 0, 8, 0);
                }
                else
                {
                    upDownImg.Margin = new Thickness(4, 0, 8, 0);
                }
            }
        }
        public BCFilterSmallView()
        {
            InitializeComponent();
        }
    }
}
