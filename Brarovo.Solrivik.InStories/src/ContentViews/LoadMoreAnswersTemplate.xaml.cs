/*
 * A Grid-based view laid out in XAML that exposes one bindable object property,
 * ParentBindingContext, separate from the grid's own BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    public partial class LoadMoreAnswersTemplate : Grid
    {
        /// <summary>
        /// Created with no default value, so the property reads null until it is set or bound.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(LoadMoreAnswersTemplate));

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public LoadMoreAnswersTemplate()
        {
            // Builds the child elements declared in the XAML, so it has to run before they are
            // used.
            InitializeComponent();
        }
    }
}
