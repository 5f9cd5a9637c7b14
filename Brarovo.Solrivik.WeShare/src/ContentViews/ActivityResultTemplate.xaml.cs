/*
 * A grid whose layout comes from compiled XAML and which carries one extra bindable value,
 * ParentBindingContext, kept separate from its own BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityResultTemplate : Grid
    {

        /// <summary>
        /// Defaults to null until a binding or setter supplies an object of any type.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ActivityResultTemplate), null);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public ActivityResultTemplate()
		{
			// Builds the children declared in the XAML.
			InitializeComponent();
		}
	}
}
