/*
 * A Grid-based view built from its compiled XAML that exposes a bindable ParentBindingContext, so
 * markup can hand it an object apart from its own BindingContext.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Converter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInCommentTemplate : Grid
    {
        /// <summary>
        /// It has no default value, so it reads null until markup or code sets it.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty
            .Create(nameof(ParentBindingContext), typeof(object), typeof(TravelInCommentTemplate));

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public TravelInCommentTemplate()
        {
            // This builds the children declared in the paired XAML.
            InitializeComponent();
        }
    }
}
