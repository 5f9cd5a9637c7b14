/*
 * Grid-based XAML view with one bindable property, ParentBindingContext, which accepts any object
 * and is stored in the property system so it can be set by binding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSMyAreaPublishedTemplate : Grid
    {

        /// <summary>
        /// No default value is given, so the property reads null until set or bound.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(WSMyAreaPublishedTemplate));

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public WSMyAreaPublishedTemplate()
        {
            // Builds the child elements declared in the XAML.
            InitializeComponent();
        }

    }
}
