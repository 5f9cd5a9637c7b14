/*
 * Defines a Grid view built from compiled XAML that carries one extra bindable value, an arbitrary
 * object, alongside its own binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleCommentTemplate : Grid
    {
        /// <summary>
        /// Two-way by default with a null starting value, so a binding set on it in XAML can write
        /// changes back to its source.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(ArticleCommentTemplate), null, BindingMode.TwoWay, null, null, null, null, null);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public ArticleCommentTemplate()
        {
            InitializeComponent();
        }
    }
}
