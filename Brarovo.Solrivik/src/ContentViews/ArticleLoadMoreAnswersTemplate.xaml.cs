/*
 * A Grid whose children are built from its paired XAML markup, with one bindable property through
 * which its owner can hand in an outer binding context alongside the view's own.
 */
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class ArticleLoadMoreAnswersTemplate : Grid
    {
        #region BindableProperties

        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ArticleLoadMoreAnswersTemplate));
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }
        #endregion
        public ArticleLoadMoreAnswersTemplate()
        {
            // Builds the children declared in the XAML file; without this call the grid stays
            // empty.
            InitializeComponent();
        }
    }
}
