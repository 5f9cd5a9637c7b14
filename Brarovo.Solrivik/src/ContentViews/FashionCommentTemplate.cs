/*
 * A Grid whose children come from the XAML half of this partial class, with a bindable
 * ParentBindingContext property that holds an object separate from the view's own BindingContext.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class FashionCommentTemplate : Grid
    {
        /// <summary>
        /// Defaults to null and binds one-way, with no validation or change callbacks.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(FashionCommentTemplate), null, BindingMode.OneWay, null, null, null, null, null);
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public FashionCommentTemplate()
        {
            // Builds the XAML-declared children, so they exist only after this call.
            InitializeComponent();

        }
    }
}
