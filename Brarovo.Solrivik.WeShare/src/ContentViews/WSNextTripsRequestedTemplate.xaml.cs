/*
 * Grid built from its XAML partial that also carries a bindable ParentBindingContext, so markup
 * can hand it an object besides its own BindingContext.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public partial class WSNextTripsRequestedTemplate : Grid
    {
        /// <summary>
        /// No default value is given, so it starts as null.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(WSNextTripsRequestedTemplate));
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }
        public WSNextTripsRequestedTemplate()
        {
            // Builds the children declared in the XAML; without it the grid stays empty.
            InitializeComponent();
        }
    }
}
