/*
 * A Grid whose layout is compiled from XAML, exposing one bindable property that can hold any
 * object, such as a context passed in from a parent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareCarResultExpressTemplate : Grid
    {
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        /// <summary>
        /// Registered as one-way with a null default, so bound values flow only into this view.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ShareCarResultExpressTemplate), default(object), BindingMode.OneWay);

        public ShareCarResultExpressTemplate()
        {
            // Builds the XAML-defined children.
            InitializeComponent();
        }
    }
}
