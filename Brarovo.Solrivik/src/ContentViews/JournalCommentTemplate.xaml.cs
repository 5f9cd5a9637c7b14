/*
 * A Grid-based view for a journal comment, built from its XAML by InitializeComponent, with a
 * bindable ParentBindingContext slot for an outside object.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class JournalCommentTemplate : Grid
    {
        /// <summary>
        /// Defaults to null, and OneWay binding carries values from the source into this property
        /// only.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(JournalCommentTemplate), null, BindingMode.OneWay, null, null, null, null, null);
        public object ParentBindingContext
        {
            get
            {
                return GetValue(ParentBindingContextProperty);
            }
            set
            {
                SetValue(ParentBindingContextProperty, value);
            }
        }

        public JournalCommentTemplate()
        {
            // Builds the children declared in the paired XAML file.
            InitializeComponent();
        }
    }
}
