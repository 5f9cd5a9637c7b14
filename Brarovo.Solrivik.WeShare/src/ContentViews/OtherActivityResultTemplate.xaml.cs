/*
 * A Grid whose layout is compiled from XAML and which carries a bindable ParentBindingContext
 * object alongside its own binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherActivityResultTemplate : Grid
    {

        /// <summary>
        /// With no default value or change callback given, the property starts as null and a set
        /// only stores the value and notifies bindings.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(
                   propertyName: nameof(ParentBindingContext),
                   returnType: typeof(object),
                   declaringType: typeof(OtherActivityResultTemplate));

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public OtherActivityResultTemplate()
        {
            // Builds the children declared in the XAML.
            InitializeComponent();
        }
    }
}
