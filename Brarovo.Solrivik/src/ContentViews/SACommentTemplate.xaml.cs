/*
 * A Grid view whose layout comes from compiled XAML, with a bindable ParentBindingContext that
 * markup can bind to, holding an object separate from the grid's own BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SACommentTemplate : Grid
    {
        /// <summary>
        /// Registered with no default value, so it reads null until set or bound.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(SACommentTemplate));

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public SACommentTemplate()
        {
            // Builds the child elements declared in the XAML; without it the grid stays empty.
            InitializeComponent();
        }
    }
}
